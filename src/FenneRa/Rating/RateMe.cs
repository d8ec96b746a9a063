using System.Collections;
using FenneRa.Profiles;
using UnityEngine;

namespace FenneRa.Rating {

    /// <summary>
    /// The class which provides ability to show the rate me alert prompt on IOS and Android platforms.
    /// </summary>
    public class RateMe : MonoBehaviour {

        [Header ("Product ID Settigns")]
        [Tooltip ("The Apple store application id.")]
        public string iosAppId;

        [Tooltip ("The Play store application id.")]
        public string androidAppId;


        [Header ("UI Settings")]
        [Tooltip ("The title of the alert prompt to rate the game.")]
        public string title = "Rate My App";

        [Tooltip ("The message with suggestion to rate the game on the alert prompt.")]
        public string message = "If you enjoy playing our game please rate us!";

        [Tooltip ("The button label which redirects to the game store page.")]
        public string rateButtonText = "Rate It Now";

        [Tooltip ("The button label which allows the user to rate the game later.")]
        public string remindLaterButtonText = "Remind Me Later";

        [Tooltip ("The button label which disables the rate me alert prompt. If empty the rate me alert prompt will not have this button.")]
        public string dontAskButtonText = "No, Thanks";

        [Tooltip ("The url to test rate me features when developing a game in the Unity editor.")]
        public string testUrl = "https://play.google.com/store/apps/developer?id=Example+Studio";

        [Header ("Prompt Settings")]
        [Tooltip ("Total minutes after the first game launch to show the rate me alert prompt.")]
        public float firtsPromptAfterMinutes = 10f;

        [Tooltip ("Total minutes after the last rate me prompt to show it again if a use has pressed remind me later button.")]
        public float remindLaterAfterMinutes = 50f;

        [Tooltip ("Total minutes after the last time when a user has opened the rate me store page to show the rate me alert prompt again.")]
        public float repeatAfterMinutes = 120f;

        /// <summary>
        /// In minutes of unscaled time since launch; reset on every resume, so pauses are not
        /// counted as play time, and on every new cooldown.
        /// </summary>
        float currentSessionStart;

        bool promptIsVisible;

        void Start() {
            // Only on first launch, so the initial cooldown is not reset on later launches.
            if (SGProfile.main.firstLaunch) {
                RepeatAfter (firtsPromptAfterMinutes);
            }
        }

        void OnApplicationPause (bool pause) {
            if (pause) {
                // Adds this session's minutes to the saved total before the app may be killed in
                // the background.
                float currentSessionDuration = minutesFromGameStart - currentSessionStart;
                SGProfile.main.rateMeSettings.timePassedSinceLastPrompt += currentSessionDuration;
                SGProfile.main.Save();
            } else {
                // Delayed one frame, likely so unscaledTime already reflects the resume when read.
                StartCoroutine (UpdateSessionStartTime());
            }
        }

        static float minutesFromGameStart {
            get {
                // Unscaled so that slow motion or a paused timeScale still counts as play time; 90
                // s gives 1.5.
                return Time.unscaledTime / 60;
            }
        }

        IEnumerator UpdateSessionStartTime() {
            yield return new WaitForSeconds (0);
            currentSessionStart = minutesFromGameStart;
        }

        /// <summary>
        /// Restarts the play-time count, e.g. 50 after "remind me later" means another 50 minutes
        /// of play.
        /// </summary>
        void RepeatAfter (float cooldown) {
            currentSessionStart = minutesFromGameStart;
            SGProfile.main.rateMeSettings.timePassedSinceLastPrompt = 0;
            SGProfile.main.rateMeSettings.nextPromptCooldown = cooldown;
            SGProfile.main.Save();
        }

        /// <summary>
        /// Ask the player for review imediatelly.
        /// </summary>
        /// <returns><c>true</c>, if rate me popup was shown, <c>false</c> otherwise.</returns>
        /// <param name="customPopup">Custom popup to rate IOS 10.3 below devices because of Apple ban on using native alert prompt.</param>
        public bool AskForReviewNow (CustomRateMePopup customPopup = null) {
            // Guards against stacking a second prompt while one is open.
            if (!promptIsVisible) {
                // Without a custom popup nothing is shown, so the prompt stays free for a later call.
                if (customPopup) {
                    customPopup.Show (title, message, rateButtonText, remindLaterButtonText, dontAskButtonText, OnRateMeAlertClosed);
                    promptIsVisible = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ask the player for review after a certain time requirement has been met.
        /// </summary>
        /// <returns><c>true</c>, if rate me popup was shown, <c>false</c> otherwise.</returns>
        /// <param name="customPopup">Custom popup to rate IOS 10.3 below devices because of Apple ban on using native alert prompt.</param>
        public bool AskForReview(CustomRateMePopup customPopup = null) {
            if (!SGProfile.main.rateMeSettings.showRateMePrompt) {
                return false;
            }

            // If our total cumulative playtime exceeds our cooldown
            if (minutesFromGameStart - currentSessionStart + SGProfile.main.rateMeSettings.timePassedSinceLastPrompt > SGProfile.main.rateMeSettings.nextPromptCooldown) {
                return AskForReviewNow (customPopup);
            }
            return false;
        }

        void OnRateMeAlertClosed (string userChoise) {
            promptIsVisible = false;

            // Matches by label text, so two buttons with the same label resolve to the first
            // branch.
            if (userChoise == rateButtonText) {
                RateNow();
            } else if (userChoise == remindLaterButtonText) {
                RepeatAfter (remindLaterAfterMinutes);
            } else {
                NeverAskAgain();
            }
        }

        void OpenReviewPage() {
            if (Application.platform == RuntimePlatform.Android) {
                Application.OpenURL (string.Format ("market://details?id={0}", androidAppId));
            } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                Application.OpenURL (string.Format ("itms-apps://itunes.apple.com/app/id{0}", iosAppId));
            } else {
                Application.OpenURL (testUrl);
            }
        }

        /// <summary>
        /// Redirects the user to store page immideately.
        /// </summary>
        public void RateNow() {
            OpenReviewPage();
            // Opening the store does not end prompting; the prompt returns after
            // repeatAfterMinutes of play.
            RepeatAfter (repeatAfterMinutes);
        }

        void NeverAskAgain() {
            SGProfile.main.rateMeSettings.showRateMePrompt = false;
            SGProfile.main.Save();
        }

    }

}
