using System;
using System.Collections;
using AdNetwork;
using FenneRa.Profiles;
using UnityEngine;

namespace FenneRa.Ads {

    /// <summary>
    /// Shows reward videos from the ad network and keeps the player's choice to remove ads.
    /// </summary>
    public class AdMob : MonoBehaviour {

        public event Action OnVideoLoaded;
        public event Action OnVideoRewarded;
        public event Action OnVideoClosed;

        RewardVideoAd rewardVideo;

        /// <summary>
        /// Whether ads are shown: true until the player removes them, kept across launches.
        /// </summary>
        public bool running {
            get {
                return SGProfile.main.adMobSettings.showAds;
            }
        }

        /// <summary>
        /// False until the first video has loaded, and while a video is showing.
        /// </summary>
        public bool rewardVideoAdReady { get; private set; }

        /// <summary>
        /// The first video loads a frame after Start, once every Start of the scene has run, so
        /// widgets that subscribe to OnVideoLoaded in their own Start hear of it.
        /// </summary>
        IEnumerator Start() {
            rewardVideo = new RewardVideoAd();
            rewardVideo.OnAdLoaded += OnRewardVideoLoaded;
            rewardVideo.OnAdRewarded += OnRewardVideoRewarded;
            rewardVideo.OnAdClosed += OnRewardVideoClosed;
            yield return null;
            rewardVideo.Load();
        }

        /// <summary>
        /// Shows the loaded reward video.
        /// </summary>
        /// <returns><c>true</c>, if a video was ready and is shown, <c>false</c> otherwise.</returns>
        public bool ShowRewardVideo() {
            if (!rewardVideoAdReady) {
                return false;
            }
            rewardVideoAdReady = false;
            rewardVideo.Show();
            return true;
        }

        /// <summary>
        /// Stops ads for good (the remove-ads product) and saves it.
        /// </summary>
        public void DisableAdsInGame() {
            SGProfile.main.adMobSettings.showAds = false;
            SGProfile.main.Save();
        }

        void OnRewardVideoLoaded() {
            rewardVideoAdReady = true;
            if (OnVideoLoaded != null) {
                OnVideoLoaded();
            }
        }

        void OnRewardVideoRewarded() {
            if (OnVideoRewarded != null) {
                OnVideoRewarded();
            }
        }

        /// <summary>
        /// Listeners hear the close first, then the next video is loaded.
        /// </summary>
        void OnRewardVideoClosed() {
            if (OnVideoClosed != null) {
                OnVideoClosed();
            }
            rewardVideo.Load();
        }

    }

}
