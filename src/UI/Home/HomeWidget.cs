using Core;
using Core.UI;
using Game;
using Game.Profiles;
#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif
using FenneRa.Ads;
using FenneRa;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Home
{
    public class HomeWidget : Widget
    {
		[Tooltip("The reference to the settings widget to show it when the corresponding button is clicked.")]
		public SettingsWidget settingsWidget;
		[Tooltip("The reference to the ships widget to show it when the corresponding button is clicked.")]
		public ShipsWidget shipsWidget;
		[Tooltip("The reference to the coins widget to show it when a use clicks on the coins panel.")]
		public CoinsWidget coinsWidget;
		[Tooltip("The reference to the help widget to show it when the corresponding button is clicked.")]
		public HelpWidget helpWidget;
        [Tooltip("The reference to the help widget to show it when the corresponding button is clicked.")]
        public ExitPopup exitPopup;
		[Tooltip("The reference to the nickname field to set the current user name when the widget is created.")]
		public InputField nickname;
		[Tooltip("The reference to the coins text ui element to show the current user coins.")]
		public Text coins;
		[Tooltip("The reference to the lastPoints text ui element to show the current user last points.")]
		public Text lastPoints;
		[Tooltip("The reference to the bestPoints text ui element to show the current user best points.")]
		public Text bestPoints;
		[Tooltip("The reference to the start bigger ui button to show/hide it when a video add has been loaded/opened.")]
		public GameObject startBiggerButton;
        [Tooltip("The reference to the on/off sound button to switch its sprites.")]
        public SoundButton soundButton;

        bool runGameAfterVideoAdsClose;
        
        void Awake()
        {
            ListenTo(GameEvent.COINS_AMOUNT_CHANGED, SyncCoins);
			Application.targetFrameRate = 30;
        }

        void Start()
        {
            FenneRa.FenneRaInstance.main.adMob.OnVideoLoaded += OnRewardVideoAdLoaded;
            FenneRa.FenneRaInstance.main.adMob.OnVideoRewarded += OnRewardVideoAdFullyWatched;
            FenneRa.FenneRaInstance.main.adMob.OnVideoClosed += OnRewardVideoClosed;

            WidgetManager.main.OpenWidget(this);
        }
        
        void OnDestroy()
        {
            Ignore(GameEvent.COINS_AMOUNT_CHANGED, SyncCoins);
        }

        void OnEnable()
        {
            nickname.text = Profile.main.nickname;
            SyncCoins();
			SyncScore();
            startBiggerButton.SetActive(FenneRa.FenneRaInstance.main.adMob.rewardVideoAdReady);
            SyncSoundButtonState();
        }
        
        private void SyncCoins()
        {
            coins.text = Profile.main.coins.ToString();
        }

		private void SyncScore()
		{
			lastPoints.text = Profile.main.lastPoints.ToString();
			bestPoints.text = Profile.main.bestPoints.ToString();
		}
        
        void SyncSoundButtonState()
        {
            AudioListener.volume = Profile.main.soundOn ? 1f : 0f;
            if(soundButton == null)
            {
                Debug.Log("soundButton is null");
                return;
            }
            if(Profile.main.soundOn) soundButton.EnterSoundOnState();
            else soundButton.EnterSoundOffState();
        }
			
		public void OnNickNameEndEdit(string nickname)
        {
            Profile.main.nickname = nickname;
            Profile.main.Save();
        }
        
        public void OnPlayButtonClick()
        {
            LoadLevel();
        }

        void LoadLevel()
        {
            FenneRa.FenneRaInstance.main.adMob.OnVideoRewarded -= OnRewardVideoAdFullyWatched;
            FenneRa.FenneRaInstance.main.adMob.OnVideoLoaded -= OnRewardVideoAdLoaded;
            FenneRa.FenneRaInstance.main.adMob.OnVideoClosed -= OnRewardVideoClosed;

            if (Profile.main.userPassTutorial) {
                WidgetManager.main.CloseTopWidget();
                SceneManager.LoadScene("Location");
            } else {
                helpWidget.OnHelpWidgetClosed += OnHelpWidgetClosed;
                OnHelpButtonClick();
            }
        }

        private void OnHelpWidgetClosed()
        {
            helpWidget.OnHelpWidgetClosed -= OnHelpWidgetClosed;
            LoadLevel();
        }

        public void OnSettingsButtonClick()
        {
            WidgetManager.main.CloseTopWidget();
            WidgetManager.main.OpenWidget(settingsWidget);
        }
        
        public void OnStoreButtonClick()
        {
            WidgetManager.main.CloseTopWidget();
            WidgetManager.main.OpenWidget(shipsWidget);
        }
        
        public void OnCoinsPanelClick()
        {
            WidgetManager.main.CloseTopWidget();
            WidgetManager.main.OpenWidget(coinsWidget);
        }
        
        public void OnStartBiggerButtonClick()
        {
            if(FenneRa.FenneRaInstance.main.adMob.ShowRewardVideo())
            {
                startBiggerButton.SetActive(false);
                gameObject.SetActive(false);
            }
        }
		
		void OnRewardVideoAdLoaded()
		{
			startBiggerButton.SetActive(true);
		}

        void OnRewardVideoAdFullyWatched()
        {
			Profile.main.pointsBonus = Config.main.rewardVideoAdAward;
			runGameAfterVideoAdsClose = true;
		}

        void OnRewardVideoClosed()
        {
            if(runGameAfterVideoAdsClose) LoadLevel();
            else gameObject.SetActive(true);
    	}
		
		public void OnHelpButtonClick()
        {
            WidgetManager.main.CloseTopWidget();
            WidgetManager.main.OpenWidget(helpWidget);
        }
		
		public void OnLeaderboardButtonClick()
        {
            FenneRa.FenneRaInstance.main.progress.ShowLeaderboard();
        }
		
		public override void ProccessKeyEvents()
		{
            if (Input.GetKeyDown(KeyCode.Escape)) {
                exitPopup.OnAccept += OnExitPopupClosedByYes;
                exitPopup.OnCancel += OnExitPopupClosedByNo;
                WidgetManager.main.OpenWidget(exitPopup);
            }
		}

        private void OnExitPopupClosedByYes()
        {
            ResetConfirmPopupDelegates();
            Application.Quit();
        }

        private void OnExitPopupClosedByNo()
        {
            ResetConfirmPopupDelegates();
        }

        private void ResetConfirmPopupDelegates()
        {
            exitPopup.OnAccept -= OnExitPopupClosedByYes;
            exitPopup.OnCancel -= OnExitPopupClosedByNo;
        }

        public void OnSoundButtonClicked()
        {
            Profile.main.soundOn = !Profile.main.soundOn;
            Profile.main.Save();
            SyncSoundButtonState();
        }
    }
}
