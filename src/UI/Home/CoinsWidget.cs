/*
 * Shop widget that shows the player's coins and the purchase controls. It listens for ad-removal
 * and coin-change events for as long as it exists, and refreshes every display each time it is
 * enabled. Buy and restore buttons forward to the shared purchaser. The close button returns to
 * the home widget, and the ships tab closes this widget and resets the ships widget's scale.
 */
using FenneRa;
using Core.UI;
using Game;
using Game.Profiles;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Home {
	public class CoinsWidget : Widget {

		[Tooltip ("The reference to the home widget to show it when a user closes the ships widget.")]
		public HomeWidget homeWidget;

		[Tooltip ("The reference to the ships shop widget to show it when a user clicks the ships tab.")]
		public ShipsWidget shipsWidget;

		[Tooltip ("The reference to the coins text ui element to show the current user coins.")]
		public Text coins;

		[Tooltip ("The reference to the remove ads item to hide it if a user has disabled ads.")]
		public GameObject removeAdsItem;

		[Tooltip ("The reference to the restore purchases button used to hide it on all platforms except IOS.")]
		public GameObject restorePurchasesButton;

		public bool isOpenedFromSkins;

		public GameObject homeButton;
		public GameObject backButton;

		void Awake() {
			ListenTo (GameEvent.ADS_REMOVED, SyncRemoveAdsItem);
			ListenTo (GameEvent.COINS_AMOUNT_CHANGED, SyncCoins);
		}
	
		/// <summary>
		/// Removing the listeners here balances Awake, so no handler is left pointing at a
		/// destroyed widget.
		/// </summary>
		void OnDestroy() {
			Ignore (GameEvent.ADS_REMOVED, SyncRemoveAdsItem);
			Ignore (GameEvent.COINS_AMOUNT_CHANGED, SyncCoins);
		}

		/// <summary>
		/// Called when a user closes this widget.
		/// </summary>
		public void OnCloseButtonClicked() {
			WidgetManager.main.CloseTopWidget();
			WidgetManager.main.OpenWidget (homeWidget);
		}

		/// <summary>
		/// Called when a user clicks a ships tab.
		/// </summary>
		public void OnShipsButtonClicked() {
			WidgetManager.main.CloseTopWidget();

			// The ships widget is not opened through the widget manager here; only its scale is
			// reset to one.
			RectTransform t = shipsWidget.GetComponent<RectTransform> ();
			t.localScale = Vector3.one;
		}

		void OnEnable() {
			SyncCoins();
			SyncRemoveAdsItem();
			SyncRestorePurchasesButton();
            SyncBackButton();
		}

		void SyncCoins() {
			coins.text = Profile.main.coins.ToString();
		}

		void SyncRemoveAdsItem() {
			// The remove-ads item stays visible only while ads are running.
			removeAdsItem.SetActive (FenneRaInstance.main.adMob.running);
		}

		void SyncRestorePurchasesButton() {
			restorePurchasesButton.SetActive (Application.platform == RuntimePlatform.IPhonePlayer);
		}

		/// <summary>
		/// Buys a product.
		/// </summary>
		/// <param name="productIndex">Product index in catalogue.</param>
		public void BuyProduct(int productIndex) {
			FenneRaInstance.main.purchaser.BuyProduct (productIndex);
		}

		public override void ProccessKeyEvents() {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				OnCloseButtonClicked();
			}
		}

		/// <summary>
		/// Restores the purchases.
		/// </summary>
		public void RestorePurchases() {
			FenneRaInstance.main.purchaser.RestorePurchases();
		}

        /// <summary>
        /// The flag is used up when read. After one enable it resets, so the next opening shows the
        /// home button unless a caller sets the flag again.
        /// </summary>
        public void SyncBackButton()
        {
            homeButton.SetActive(!isOpenedFromSkins);
            backButton.SetActive(isOpenedFromSkins);
            if(isOpenedFromSkins)
                isOpenedFromSkins = false;
        }
	}

}
