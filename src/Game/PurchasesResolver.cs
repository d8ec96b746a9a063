/*
 * Registers a purchase callback at Start. Product index 0 disables ads and raises ADS_REMOVED. Any
 * other product adds its amount to the profile's coins, saves the profile and raises
 * COINS_AMOUNT_CHANGED.
 */
using UnityEngine;

namespace Game {
	public class PurchasesResolver : Core.BaseGameEntity
	{
		const int REMOVE_ADS_PRODUCT = 0;

		void Start()
        {
			FenneRa.FenneRaInstance.main.purchaser.SetProductBoughtCallback((productIndex, productAmount) => {
				if (productIndex == REMOVE_ADS_PRODUCT) {
					FenneRa.FenneRaInstance.main.adMob.DisableAdsInGame();
					Notify(GameEvent.ADS_REMOVED);
				} else {
					print("productAmount = " + productAmount);
					Profiles.Profile.main.coins += productAmount;
					Profiles.Profile.main.Save();
					Notify(GameEvent.COINS_AMOUNT_CHANGED);
				}
			});
		}
	}
}
