// Stand-in for the ad network: a reward video that loads at once and is always watched to the end.
using System;
using UnityEngine;

namespace AdNetwork
{
    /// <summary>
    /// A reward video: Load reports loaded at once; Show prints that the video plays, then reports
    /// rewarded and closed.
    /// </summary>
    public class RewardVideoAd
    {
        public event Action OnAdLoaded;
        public event Action OnAdRewarded;
        public event Action OnAdClosed;

        public void Load()
        {
            OnAdLoaded?.Invoke();
        }

        public void Show()
        {
            Debug.Log("A reward video plays.");
            OnAdRewarded?.Invoke();
            OnAdClosed?.Invoke();
        }
    }
}
