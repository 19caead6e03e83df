// Stand-in for Unity's Social API with Game Center (a sign-in service: plain). Authentication
// answers true, a signed-in player's scores are recorded, and the leaderboard UI logs them.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { Today, Week, AllTime }

    public class LocalUser
    {
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            Engine.NextFrame(() =>
            {
                authenticated = true;
                callback(true);
            });
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public static class GameCenterPlatform
    {
        public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope)
        {
            var scores = Social.scores.TryGetValue(leaderboardID, out var list) ? string.Join(", ", list) : "";
            Debug.Log("GameCenter leaderboard " + leaderboardID + ": " + scores);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        internal static readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
        public static LocalUser localUser = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            // Without a signed-in player nothing is kept and the answer is false.
            bool signedIn = localUser.authenticated;
            if (signedIn)
            {
                if (!scores.ContainsKey(board)) scores[board] = new List<long>();
                scores[board].Add(score);
            }
            Engine.NextFrame(() => callback(signedIn));
        }
    }
}
