// Stand-in for the Google Play Games sign-in and leaderboard service.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>
    /// The sign-in service as a social platform: the local user signs in at once, each board
    /// keeps the best score reported to it, and the leaderboard UI prints the boards.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }

        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        private readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public ILocalUser localUser => user;

        /// <summary>
        /// Makes the platform the active one for Social and returns it.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            instance = instance ?? new PlayGamesPlatform();
            Social.Active = instance;
            return instance;
        }

        /// <summary>
        /// Keeps the score if it beats the board's best; fails when the user is not signed in.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                callback(false);
                return;
            }
            if (!bestScores.TryGetValue(board, out long best) || score > best)
            {
                bestScores[board] = score;
            }
            callback(true);
        }

        /// <summary>
        /// Prints every board with its best score.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            Host.output.WriteLine("Leaderboards:");
            foreach (KeyValuePair<string, long> board in bestScores)
            {
                Host.output.WriteLine("  " + board.Key + ": " + board.Value);
            }
        }
    }

    /// <summary>
    /// The signed-in player; signing in always succeeds.
    /// </summary>
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}
