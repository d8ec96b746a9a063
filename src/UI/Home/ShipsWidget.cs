/*
 * Store screen for browsing ships and weapons in two scroll views, tinting them and buying locked
 * ones. Selection changes arrive through OnSelectedItemChanged: the new element gets the profile
 * color and the buy panel is refreshed. Buying goes through confirmPopup, whose delegates are
 * attached on each click and detached on either answer; accepting spends coins and unlocks both
 * selections. On disable, each selection is written to the profile only if it is unlocked.
 */
using Core;
using Core.UI;
using Game;
using Game.Profiles;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Home
{
	public class ShipsWidget : Widget
    {
		[Tooltip("The reference to the home widget to show it when a user closes the ships widget.")]
		public HomeWidget homeWidget;
		[Tooltip("The reference to the coins shop widget to show it when a user clicks the coins tab.")]
		public CoinsWidget coinsWidget;
		[Tooltip("The refefence to the scroll view with ships to move its conten by arrows.")]
		public FishEyeScrollViewEffect shipScrollView;
		[Tooltip("The refefence to the scroll view with weapons to move its conten by arrows.")]
		public FishEyeScrollViewEffect weaponsScrollView;
		[Tooltip("The reference to the coins text ui element to show the current user coins.")]
		public Text coins;
		[Tooltip("The list of ship elements. Used to colorize and buy selected item.")]
		public ShipStoreElement[] shipElements;
		[Tooltip("The list of weapons elements. Used to colorize and buy selected item.")]
		public WeaponStoreElement[] weaponElements;
		[Tooltip("The reference to the buy panel to show/hide it when locked/unlocked elements selected.")]
		public GameObject buyPanel;
		[Tooltip("The reference to the total price text ui element to update the price of the selected elementns.")]
		public Text totalPrice;
		[Tooltip("The reference to the confirm popup is used to show the confirmation question before purchase.")]
		public ConfirmPopup confirmPopup;
        public RandomColorWidget randomColorWidget;
        public SkinsBuyWidget skinsBuyWidget;

        /// <summary>
        /// Indices into shipElements and weaponElements for the current selections; they start at 0
        /// and only the scroll view callbacks change them.
        /// </summary>
        int selectedShipIndex;
        int selectedWeaponIndex;

		void Awake()
        {
            shipScrollView.OnSelectedItemChanged += OnSelectedShipChanged;
            weaponsScrollView.OnSelectedItemChanged += OnSelectedWeaponChanged;
            ListenTo(GameEvent.COINS_AMOUNT_CHANGED, SyncCoins);
        }

        void OnDestroy()
        {
            Ignore(GameEvent.COINS_AMOUNT_CHANGED, SyncCoins);
        }

		public void OnCloseButtonClicked()
		{
            WidgetManager.main.CloseTopWidget();
            WidgetManager.main.OpenWidget(homeWidget);
        }

		public void OnCoinsButtonClicked()
		{
			WidgetManager.main.CloseTopWidget();
			WidgetManager.main.OpenWidget(coinsWidget);
		}

		void OnEnable()
		{
			SyncCoins();
            // Restores the saved equipped ship and weapon as the scroll selections each time the
            // store opens.
            shipScrollView.SetSelectedItem(Profile.main.selectedShipIndex);
			weaponsScrollView.SetSelectedItem(Profile.main.selectedWeaponIndex);
		}

        void OnDisable()
        {
            // Browsing to a locked item and then leaving keeps the previously equipped index in
            // the profile.
            if (shipElements[selectedShipIndex].unlocked) Profile.main.selectedShipIndex = selectedShipIndex;
            if (weaponElements[selectedWeaponIndex].unlocked) Profile.main.selectedWeaponIndex = selectedWeaponIndex;
            Profile.main.Save();
        }
		
		/**
		 * User Actions
		 **/
		
		public void SyncCoins()
		{
			coins.text = Profile.main.coins.ToString();
		}
        
        public void OnScrollShipsLeftButtonClick()
        {
            shipScrollView.MoveNextItem();
        }
		
		public void OnScrollShipsRightButtonClick()
        {
            shipScrollView.MovePreviousItem();
        }
		
		public void OnScrollWeaponsLeftButtonClick()
        {
            weaponsScrollView.MoveNextItem();
        }
		
		public void OnScrollWeaponsRightButtonClick()
        {
            weaponsScrollView.MovePreviousItem();
        }
		
		public void OnColorButtonClick()
        {
            // Cycles the shared color index and wraps to 0 after the last entry: with 4 colors,
            // index 3 becomes 0. The change is saved at once, unlike ship and weapon choices,
            // which are saved on disable.
            Profile.main.selectedColorIndex++;

            if (Profile.main.selectedColorIndex >= Config.main.shipsColors.Length)
            {
                Profile.main.selectedColorIndex = 0;
            }

            Profile.main.Save();

            var color = Config.main.shipsColors[Profile.main.selectedColorIndex];
            shipElements[selectedShipIndex].Colorize(color);
            weaponElements[selectedWeaponIndex].Colorize(color);
        }

        void OnSelectedShipChanged(int newShipIndex)
        {
			// The old selection is reset to white before the index moves, so only the selected
			// ship shows the profile color.
			shipElements[selectedShipIndex].Colorize(Color.white);
            selectedShipIndex = newShipIndex;
            var color = Config.main.shipsColors[Profile.main.selectedColorIndex];
            shipElements[selectedShipIndex].Colorize(color);
            UpdatePricePanel();
        }

        void OnSelectedWeaponChanged(int newWeaponIndex)
        {
			weaponElements[selectedWeaponIndex].Colorize(Color.white);
            selectedWeaponIndex = newWeaponIndex;
            var color = Config.main.shipsColors[Profile.main.selectedColorIndex];
            weaponElements[selectedWeaponIndex].Colorize(color);
            UpdatePricePanel();
        }
        
        void UpdatePricePanel()
        {
            var ship = shipElements[selectedShipIndex];
            var weapon = weaponElements[selectedWeaponIndex];
			
			// The panel hides only when both selections are owned; otherwise it shows the combined
			// cost of whichever ones are locked.
			if(ship.unlocked && weapon.unlocked)
			{
				buyPanel.SetActive(false);
			}
			else
			{
				buyPanel.SetActive(true);
				var totalPriceValue = GetSelectedElementsPrice();
				totalPrice.text = totalPriceValue.ToString();
			}
        }
        
        /// <summary>
        /// Adds up only the locked selections: a locked ship at 300 with an owned weapon gives 300,
        /// and both locked at 300 and 200 give 500.
        /// </summary>
        int GetSelectedElementsPrice()
        {
            var ship = shipElements[selectedShipIndex];
            var weapon = weaponElements[selectedWeaponIndex];
            
            var priceValue = 0;
            
            if (!ship.unlocked) priceValue += ship.price;
            if (!weapon.unlocked) priceValue += weapon.price;
            
            return priceValue;
        }
		
		public void OnBuyButtonClick()
		{
            // Handlers are added per click and removed by ResetConfirmPopupDelegates on accept or
            // cancel, so the popup holds them only while this purchase is pending.
            confirmPopup.OnAccept += OnBuyAccepted;
            confirmPopup.OnCancel += ResetConfirmPopupDelegates;
			WidgetManager.main.OpenWidget(confirmPopup);
		}

		void OnBuyAccepted()
		{
            ResetConfirmPopupDelegates();
            
            int price = GetSelectedElementsPrice();
            
            // If coins fall short, nothing changes except that the delegates are detached.
            if (Profile.main.coins >= price)
            {
                // Unlock skips elements that are already owned, which matches the price, since it
                // left them out.
                shipElements[selectedShipIndex].Unlock();
                weaponElements[selectedWeaponIndex].Unlock();
                
                Profile.main.coins -= price;
                Profile.main.Save();
                
                // Both selections are owned now, so this refresh hides the buy panel.
                UpdatePricePanel();
                
                SyncCoins();
            }
		}

        private void ResetConfirmPopupDelegates()
        {
            confirmPopup.OnAccept -= OnBuyAccepted;
            confirmPopup.OnCancel -= ResetConfirmPopupDelegates;
        }

		private void OnCoinsAlertClosed(string pressedButton)
		{
		    if (pressedButton == "STORE")
            {
                OnCoinsButtonClicked();
            }
		}

		public override void ProccessKeyEvents()
		{
			if (Input.GetKeyDown(KeyCode.Escape)) OnCloseButtonClicked();
		}

		public void OnCoinsPanelClick()
		{
			WidgetManager.main.CloseTopWidget();
			WidgetManager.main.OpenWidget(coinsWidget);
		}

        public void OnRandomColorButtonClick()
        {
            // This popup and the skins popup open on top without closing the store, unlike the
            // coin and close buttons, which swap the top widget.
            WidgetManager.main.OpenWidget(randomColorWidget);
        }

        public void OnSkinsBuyButtonClick()
        {
            WidgetManager.main.OpenWidget(skinsBuyWidget);
        }
    }
}
