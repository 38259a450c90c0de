// Stand-in for the Google Play Games plug-in (GooglePlayGames). Our own small stand-in written from the game's calls, not Google's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;
        // For tests only (the game never sets it): the next sign-ins fail.
        public static bool TestSignInFails;

        static PlayGamesPlatform instance;

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public ILocalUser localUser { get { return user; } }

        // Makes the one platform (created when absent) Social.Active.
        public static PlayGamesPlatform Activate()
        {
            if (instance == null)
                instance = new PlayGamesPlatform();
            Social.Active = instance;
            return instance;
        }

        // For tests only: forgets the platform (signed-in user, kept progress and scores) and TestSignInFails.
        public static void ResetForTests()
        {
            instance = null;
            TestSignInFails = false;
        }

        /// <summary>
        /// Progress is kept only in memory, keeping the highest value, and the callback gets true
        /// at once. The Play Games plug-in sends the report to the Play Games service instead.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            double kept;
            if (!this.progress.TryGetValue(achievementID, out kept) || progress > kept)
                this.progress[achievementID] = progress;
            callback?.Invoke(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long kept;
            if (!scores.TryGetValue(board, out kept) || score > kept)
                scores[board] = score;
            callback?.Invoke(true);
        }

        /// <summary>
        /// This only logs the kept progress, where the plug-in opens the Play Games achievements
        /// screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            if (progress.Count == 0)
                Debug.Log("Play Games achievements: none reported");
            foreach (KeyValuePair<string, double> pair in progress)
                Debug.Log("Play Games achievement " + pair.Key + ": " + pair.Value.ToString("0.###", CultureInfo.InvariantCulture));
        }

        public void ShowLeaderboardUI(string boardId)
        {
            long score;
            Debug.Log("Play Games leaderboard " + boardId + ": "
                + (scores.TryGetValue(boardId, out score) ? score.ToString() : "no score reported"));
        }

        class PlayGamesLocalUser : ILocalUser
        {
            bool signedIn;

            public bool authenticated { get { return signedIn; } }

            /// <summary>
            /// Sign-in succeeds at once with no account prompt, unless TestSignInFails is set.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                signedIn = !TestSignInFails;
                if (DebugLogEnabled)
                    Debug.Log(signedIn ? "Play Games: signed in" : "Play Games: sign-in failed");
                callback?.Invoke(signedIn);
            }
        }
    }
}
