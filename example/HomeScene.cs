/*
 * Lays out the home menu in code. It first creates the shared scene objects, then one canvas
 * holding an active home panel and eight hidden widget panels, and finally fills each widget with
 * its labels and buttons. The LayOut methods receive widgets that already exist, so they can hold
 * references to one another; ships, home and coins, for example, each point at the others. Buttons
 * are wired either to method groups on a widget that already exists or to lambdas that read a
 * variable assigned later.
 */
using Core.Audio;
using Core.UI;
using FenneRa;
using FenneRa.Progress;
using Game;
using UI;
using UI.Home;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The "Home" scene as laid out in the editor: the SDK object, the settings object, the sound
    /// player and the canvas with every home widget, its buttons and their click handlers.
    /// </summary>
    public static class HomeScene
    {
        public static void Build()
        {
            Sdk.Create();
            ConfigValues.Create();
            Sounds.Create();
            Example.Build.Object("PurchasesResolver").AddComponent<PurchasesResolver>();

            // A null parent makes the canvas a root object; the WidgetManager sits on it, with
            // every widget panel as its child.
            var canvas = Example.Build.Panel("Canvas", null);
            canvas.AddComponent<WidgetManager>();

            // The home panel takes Panel's default and starts active, while Widget defaults to
            // inactive, so the home panel is the only one of the nine that is active as built.
            var homePanel = Example.Build.Panel("HomeWidget", canvas.transform);
            var settings = Widget<SettingsWidget>("SettingsWidget", canvas);
            var ships = Widget<ShipsWidget>("ShipsWidget", canvas);
            var coins = Widget<CoinsWidget>("CoinsWidget", canvas);
            var help = Widget<HelpWidget>("HelpWidget", canvas);
            var exit = Widget<ExitPopup>("ExitPopup", canvas);
            var confirm = Widget<ConfirmPopup>("ConfirmPopup", canvas);
            var randomColor = Widget<RandomColorWidget>("RandomColorWidget", canvas);
            var skinsBuy = Widget<SkinsBuyWidget>("SkinsBuyWidget", canvas);

            // All widgets exist before any LayOut call, so each method can cross-link them;
            // LayOutHome runs first because the others need the HomeWidget it returns.
            var home = LayOutHome(homePanel, settings, ships, coins, help, exit);
            LayOutSettings(settings, home);
            LayOutShips(ships, home, coins, confirm, randomColor, skinsBuy);
            LayOutCoins(coins, home, ships);

            // The small popups are filled in place, and their buttons bind directly to methods of
            // widgets created above.
            var t = help.transform;
            help.homeWidget = home;
            Example.Build.Text("HelpText", t, "Steer with the stick, throw the mace with the fire button, pick it up again.");
            Example.Build.Button("Close", t, "CLOSE", help.Close);

            t = exit.transform;
            Example.Build.Text("Question", t, "EXIT THE GAME?");
            Example.Build.Button("Yes", t, "YES", exit.OnOKButtonClick);
            Example.Build.Button("No", t, "NO", exit.OnCancelButtonClick);

            t = confirm.transform;
            Example.Build.Text("Question", t, "BUY THE SELECTED ITEMS?");
            Example.Build.Button("ConfirmOK", t, "OK", confirm.OnOKButtonClick);
            Example.Build.Button("ConfirmCancel", t, "CANCEL", confirm.OnCancelButtonClick);

            t = randomColor.transform;
            Example.Build.Text("RandomColorText", t, "A RANDOM COLOUR EVERY GAME");
            Example.Build.Button("RandomColorClose", t, "CLOSE", randomColor.Close);

            t = skinsBuy.transform;
            Example.Build.Text("Question", t, "BUY THIS SKIN SET?");
            Example.Build.Button("SkinsOK", t, "OK", skinsBuy.OnOKButtonClick);
            Example.Build.Button("SkinsCancel", t, "CANCEL", skinsBuy.OnCancelButtonClick);
        }

        /// <summary>
        /// Creates the panel inactive by default before adding T, so T's Awake is deferred until
        /// the panel is activated, by which time the fields assigned here afterwards are in place.
        /// </summary>
        static T Widget<T>(string name, GameObject canvas, bool active = false) where T : Widget
        {
            var go = Example.Build.Panel(name, canvas.transform, active);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// The home widget goes on its panel after the panel's children, so the sound button has
        /// woken when the widget's OnEnable syncs it.
        /// </summary>
        static HomeWidget LayOutHome(GameObject panel, SettingsWidget settings, ShipsWidget ships, CoinsWidget coins, HelpWidget help, ExitPopup exit)
        {
            // Starts null because the HomeWidget is added last; the lambdas below capture the
            // variable, not its current value, so a click reads the widget assigned further down.
            HomeWidget home = null;
            var t = panel.transform;
            var nickname = Example.Build.Panel("Nickname", t).AddComponent<InputField>();
            // Fires when editing ends and hands the typed text to the home widget.
            nickname.onEndEdit.AddListener(text => home.OnNickNameEndEdit(text));
            var coinsText = Example.Build.Text("Coins", t);
            var lastPoints = Example.Build.Text("LastPoints", t);
            var bestPoints = Example.Build.Text("BestPoints", t);

            Example.Build.Button("Play", t, "PLAY", () => home.OnPlayButtonClick());
            var video = Example.Build.Button("Video", t, "WATCH A VIDEO AND START BIGGER", () => home.OnStartBiggerButtonClick());
            Example.Build.Button("Settings", t, "SETTINGS", () => home.OnSettingsButtonClick());
            Example.Build.Button("Store", t, "STORE", () => home.OnStoreButtonClick());
            Example.Build.Button("CoinsPanel", t, "COINS", () => home.OnCoinsPanelClick());
            Example.Build.Button("Help", t, "HELP", () => home.OnHelpButtonClick());
            Example.Build.Button("Leaderboard", t, "LEADERBOARD", () => home.OnLeaderboardButtonClick());

            // The SoundButton sits on the Sound button's own object and gets four blank sprites:
            // on and off, each in a normal and a pressed form.
            var sound = Example.Build.Button("Sound", t, "SOUND", () => home.OnSoundButtonClicked()).gameObject.AddComponent<SoundButton>();
            sound.normalSoundOnSprite = Example.Build.Blank("sound_on");
            sound.pressedSoundOnSprite = Example.Build.Blank("sound_on_pressed");
            sound.normalSoundOffSprite = Example.Build.Blank("sound_off");
            sound.pressedSoundOffSprite = Example.Build.Blank("sound_off_pressed");

            // Added only now, once every child exists; unlike the hidden widgets, this panel is
            // active, so the component wakes during this call.
            home = panel.AddComponent<HomeWidget>();
            home.settingsWidget = settings;
            home.shipsWidget = ships;
            home.coinsWidget = coins;
            home.helpWidget = help;
            home.exitPopup = exit;
            home.nickname = nickname;
            home.coins = coinsText;
            home.lastPoints = lastPoints;
            home.bestPoints = bestPoints;
            home.startBiggerButton = video.gameObject;
            home.soundButton = sound;
            return home;
        }

        static void LayOutSettings(SettingsWidget settings, HomeWidget home)
        {
            var t = settings.transform;
            settings.homeWidget = home;
            settings.fixedControls = Choice(Example.Build.Button("Fixed", t, "FIXED STICK", settings.OnFixedControlsButtonClick));
            settings.flexibleControls = Choice(Example.Build.Button("Flexible", t, "FLEXIBLE STICK", settings.OnFlexibleControlsButtonClick));

            // The stick-side button uses the switch type instead of Choice's colour type, and its
            // targets are two caption children, one for each side.
            var leftRight = Example.Build.Button("LeftRight", t, "STICK SIDE", settings.OnLeftRightButtonClick).gameObject.AddComponent<ControlSetting>();
            leftRight.controlSettingType = ControlSettingType.SWITCH;
            leftRight.targetLeftGO = Example.Build.Text("StickLeft", leftRight.transform, "STICK ON THE LEFT").gameObject;
            leftRight.targetRightGO = Example.Build.Text("StickRight", leftRight.transform, "STICK ON THE RIGHT").gameObject;
            settings.leftRightControls = leftRight;

            Example.Build.Button("SettingsOK", t, "OK", settings.OnOKButtonClicked);
            Example.Build.Button("SettingsClose", t, "CLOSE", settings.OnCloseButtonClicked);
        }

        /// <summary>
        /// Turns a button into a colour-type choice that is green when selected and grey when not.
        /// </summary>
        static ControlSetting Choice(Button button)
        {
            var choice = button.gameObject.AddComponent<ControlSetting>();
            choice.controlSettingType = ControlSettingType.COLOR;
            choice.selectedColor = new Color(0.3f, 0.8f, 0.3f);
            choice.unselectedColor = new Color(0.5f, 0.5f, 0.5f);
            return choice;
        }

        static void LayOutShips(ShipsWidget ships, HomeWidget home, CoinsWidget coins, ConfirmPopup confirm, RandomColorWidget randomColor, SkinsBuyWidget skinsBuy)
        {
            var t = ships.transform;
            ships.homeWidget = home;
            ships.coinsWidget = coins;
            ships.confirmPopup = confirm;
            ships.randomColorWidget = randomColor;
            ships.skinsBuyWidget = skinsBuy;
            ships.coins = Example.Build.Text("StoreCoins", t);

            var shipScroll = Example.Build.Panel("ShipsScroll", t);
            // Four ship slots and three weapon slots, one per price in ConfigValues, with indices
            // 0 to 3 for ships and 0 to 2 for weapons.
            ships.shipElements = new ShipStoreElement[4];
            for (int i = 0; i < ships.shipElements.Length; i++)
            {
                ships.shipElements[i] = Element<ShipStoreElement>("Ship" + (i + 1), shipScroll.transform, i);
            }
            // The scroll effect is added only after its elements are children of the scroll panel.
            ships.shipScrollView = shipScroll.AddComponent<FishEyeScrollViewEffect>();

            var weaponScroll = Example.Build.Panel("WeaponsScroll", t);
            ships.weaponElements = new WeaponStoreElement[3];
            for (int i = 0; i < ships.weaponElements.Length; i++)
            {
                ships.weaponElements[i] = Element<WeaponStoreElement>("Weapon" + (i + 1), weaponScroll.transform, i);
            }
            ships.weaponsScrollView = weaponScroll.AddComponent<FishEyeScrollViewEffect>();

            Example.Build.Button("ShipsLeft", t, "<", ships.OnScrollShipsLeftButtonClick);
            Example.Build.Button("ShipsRight", t, ">", ships.OnScrollShipsRightButtonClick);
            Example.Build.Button("WeaponsLeft", t, "<", ships.OnScrollWeaponsLeftButtonClick);
            Example.Build.Button("WeaponsRight", t, ">", ships.OnScrollWeaponsRightButtonClick);
            Example.Build.Button("Color", t, "COLOUR", ships.OnColorButtonClick);

            var buyPanel = Example.Build.Panel("BuyPanel", t);
            ships.totalPrice = Example.Build.Text("TotalPrice", buyPanel.transform);
            Example.Build.Button("Buy", buyPanel.transform, "BUY", ships.OnBuyButtonClick);
            ships.buyPanel = buyPanel;

            Example.Build.Button("RandomColor", t, "RANDOM COLOUR", ships.OnRandomColorButtonClick);
            Example.Build.Button("Skins", t, "SKINS", ships.OnSkinsBuyButtonClick);
            Skins.Create(t);
            Example.Build.Button("StoreCoinsTab", t, "COINS", ships.OnCoinsButtonClicked);
            Example.Build.Button("StoreClose", t, "CLOSE", ships.OnCloseButtonClicked);
        }

        /// <summary>
        /// Builds a store slot from the element component, an icon with a blank sprite, a price
        /// label and a lock image, each a child named after the slot, such as Ship1Icon, Ship1Price
        /// and Ship1Lock.
        /// </summary>
        static T Element<T>(string name, Transform parent, int index) where T : StoreElement
        {
            var go = Example.Build.Panel(name, parent);
            var element = go.AddComponent<T>();
            element.elementIndex = index;
            element.imageIcon = Example.Build.Panel(name + "Icon", go.transform).AddComponent<Image>();
            element.imageIcon.sprite = Example.Build.Blank(name);
            element.priceText = Example.Build.Text(name + "Price", go.transform);
            element.lockIcon = Example.Build.Panel(name + "Lock", go.transform).AddComponent<Image>();
            return element;
        }

        static void LayOutCoins(CoinsWidget coins, HomeWidget home, ShipsWidget ships)
        {
            var t = coins.transform;
            coins.homeWidget = home;
            coins.shipsWidget = ships;
            coins.coins = Example.Build.Text("ShopCoins", t);
            // BuyProduct receives 0 for remove ads, 1 for 500 coins and 2 for 1500 coins; of these
            // three, only the remove-ads button's object is kept on the widget.
            coins.removeAdsItem = Example.Build.Button("RemoveAds", t, "REMOVE ADS", () => coins.BuyProduct(0)).gameObject;
            Example.Build.Button("Coins500", t, "500 COINS", () => coins.BuyProduct(1));
            Example.Build.Button("Coins1500", t, "1500 COINS", () => coins.BuyProduct(2));
            coins.restorePurchasesButton = Example.Build.Button("Restore", t, "RESTORE PURCHASES", coins.RestorePurchases).gameObject;
            coins.homeButton = Example.Build.Button("ShopHome", t, "HOME", coins.OnCloseButtonClicked).gameObject;
            coins.backButton = Example.Build.Button("ShopBack", t, "BACK", coins.OnShipsButtonClicked).gameObject;
        }
    }
}
