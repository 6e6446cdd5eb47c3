// Stand-in of the sign-in services: UnityEngine.Social / SocialPlatforms and the Google Play Games plugin.
// No account service is reachable here: sign-in, scores, achievements and UIs are recorded and answered
// from that record.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string id { get; }
        string userName { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    // The record of what the game asked of the sign-in service.
    public class RecordingPlatform : ISocialPlatform
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string id { get { return authenticated ? "local-player" : "0"; } }
            public string userName { get { return authenticated ? "Player" : ""; } }
            /// <summary>
            /// Sign-in succeeds at once every time here; the real service can fail or be refused by
            /// the player.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }
        }

        private readonly LocalUser user = new LocalUser();
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        public readonly List<string> ShownUIs = new List<string>();

        public ILocalUser localUser { get { return user; } }
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok) Scores[board] = Math.Max(score, Scores.TryGetValue(board, out long old) ? old : long.MinValue);
            callback?.Invoke(ok);
        }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok) Achievements[achievementID] = progress;
            callback?.Invoke(ok);
        }
        /// <summary>
        /// Nothing is shown; the request is only recorded.
        /// </summary>
        public void ShowAchievementsUI() { ShownUIs.Add("achievements"); }
        public void ShowLeaderboardUI() { ShownUIs.Add("leaderboard"); }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active = new RecordingPlatform();
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : RecordingPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }
        /// <summary>
        /// The configuration is ignored.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance = new PlayGamesPlatform(); }
        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            UnityEngine.Social.Active = Instance;
            return Instance;
        }
    }
}
