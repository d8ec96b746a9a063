/*
 * Weapon entry in the store. Its price comes from Config.main.weaponPrices at elementIndex, it is
 * unlocked when free or when the profile records it, and a purchase unlocks it and saves.
 */
using Game;
using Game.Profiles;

namespace UI.Home
{
	public class WeaponStoreElement : StoreElement
	{
        public override int price
        {
            get { return Config.main.weaponPrices[elementIndex]; }
        }

        public override bool unlocked
        {
            get
            {
                return price == 0 || Profile.main.IsWeaponUnlocked(elementIndex);
            }
        }

        protected override void SavePurchase()
        {
            Profile.main.UnlockWeapon(elementIndex);
            Profile.main.Save();
        }
	}
}
