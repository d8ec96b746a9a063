using System;
using UnityEngine.SocialPlatforms;
using UnityEngine;
using GooglePlayGames;

namespace FenneRa.Progress {

    /// <summary>
    /// The class which provides ability to work with game leaderboards.
    /// </summary>
    public class ProgressManager : MonoBehaviour {

        public SGLeaderboard[] leaderboards;

        /// <summary>
        /// Static, so the sign-in result is shared by every instance and survives scene loads.
        /// </summary>
        static bool LoggedIn = false;


        /// <summary>
        /// Start progress manager.
        /// </summary>
        public void Start() {
            // Sign-in is only attempted when at least one leaderboard is configured; with none,
            // LoggedIn stays false and every report is skipped.
            if (leaderboards.Length > 0) {
                PlayGamesPlatform.DebugLogEnabled = false;
                PlayGamesPlatform.Activate();

                // Authentication is asynchronous, so reports made before the callback fires are
                // dropped, not queued.
                Social.localUser.Authenticate ((bool success) => {
                    LoggedIn = success;
                });
            }
        }

        // Leaderboards

        /// <summary>
        /// Reports the score for the leaderboard with the highscore_id.
        /// </summary>
        /// <param name="value">Value to post.</param>
        public void ReportHighscore(long value) {
            if (!LoggedIn) {
                return;
            }
            // Checked again because the platform can drop authentication after the earlier success
            // was recorded.
            if (Social.localUser.authenticated) {
                // Index 0 is the highscore board; the leaderboards array needs at least one entry
                // here.
                Social.ReportScore (value, leaderboards [0].GetPlatformId(), (bool success) => {
                });
            }
        }

        /// <summary>
        /// Reports the kills.
        /// </summary>
        /// <param name="value">Value of kills.</param>
        public void ReportKills(long value) {
            if (!LoggedIn) {
                return;
            }
            if (Social.localUser.authenticated) {
                // Index 1 is the kills board; the array needs at least two entries or this throws.
                Social.ReportScore (value, leaderboards [1].GetPlatformId(), (bool success) => {
                });
            }
        }

        /// <summary>
        /// Reports the time passed without a hit.
        /// </summary>
        /// <param name="value">Value of time.</param>
        public void ReportTime(long value) {
            if (!LoggedIn) {
                return;
            }
            if (Social.localUser.authenticated) {
                // Index 2 is the no-hit time board; the array needs at least three entries.
                Social.ReportScore (value, leaderboards [2].GetPlatformId(), (bool success) => {
                });
            }
        }

        /// <summary>
        /// Shows the leaderboard.
        /// </summary>
        public void ShowLeaderboard() {
            // When not signed in, signs in first and opens the UI only on success, so a declined
            // sign-in shows nothing.
            if (LoggedIn) {
                ((PlayGamesPlatform) Social.Active).ShowLeaderboardUI ();
            } else {
                Social.localUser.Authenticate ((bool success) => {
                    LoggedIn = success;
                    if (success) {
                        ((PlayGamesPlatform) Social.Active).ShowLeaderboardUI ();
                    }
                });
            }
        }

    }

}
