/*
 * Pairs a leaderboard name with per-platform ids. The progress manager passes the returned id to
 * Social.ReportScore.
 */
using UnityEngine;

namespace FenneRa.Progress {

    [System.Serializable]
    public class SGLeaderboard {

        [Tooltip ("The Leaderboard name")]
        public string name;

        [Tooltip ("id on the Android platform.")]
        [SerializeField]
        private string androidId;

        [Tooltip ("id on the IOS platform.")]
        [SerializeField]
        private string iosId;

        /// <summary>
        /// Returns null outside Android and iOS players, such as in the editor.
        /// </summary>
        public string GetPlatformId() {
            switch (Application.platform) {
                case RuntimePlatform.Android:
                return androidId;
                case RuntimePlatform.IPhonePlayer:
                return iosId;
            }
            return null;
        }

    }

}
