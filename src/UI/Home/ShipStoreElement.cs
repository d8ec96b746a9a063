/*
 * Ship entry in the store. Its price comes from Config.main.shipPrices at elementIndex, it is
 * unlocked when free or when the profile records it, and a purchase unlocks it and saves.
 */
using Game;
using Game.Profiles;
using UnityEngine;

namespace UI.Home
{
	public class ShipStoreElement : StoreElement
	{
        public override int price
        {
            get { return Config.main.shipPrices[elementIndex]; }
        }

        public override bool unlocked
        {
            get
            {
				return price == 0 || Profile.main.IsShipUnlocked(elementIndex);
            }
        }

        protected override void SavePurchase()
        {
            Profile.main.UnlockShip(elementIndex);
            Profile.main.Save();
        }
    }
}
