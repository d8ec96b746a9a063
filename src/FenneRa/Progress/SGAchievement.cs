/*
 * Stores an achievement name with separate Android and iOS ids, set in the inspector, and returns
 * the id for the platform the app is running on.
 */
using UnityEngine;

namespace FenneRa.Progress {

    [System.Serializable]
    public class SGAchievement {

        [Tooltip ("The achievements in-game name which is used to report achivement independently.")]
        public string name;

        [Tooltip ("Achievement system id on the Android platform.")]
        [SerializeField]
        private string androidId;

        [Tooltip ("Achievement system id on the IOS platform.")]
        [SerializeField]
        private string iosId;

        /// <summary>
        /// Any other runtime, including the Unity editor, gets null, so callers must handle a
        /// missing id.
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
