// Stand-in for the sign-in, leaderboard and achievements service (GooglePlayGames). Sign-in succeeds
// with the machine's user name unless SignInAllowed is off; scores and achievements live in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        public static bool SignInAllowed = true;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public readonly HashSet<string> Achievements = new HashSet<string>();

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }
        public string userName => authenticated ? Environment.UserName : "";

        public static PlayGamesPlatform Activate() => (PlayGamesPlatform)(Social.Active = Instance);

        public void Authenticate(Action<bool> callback) => callback(authenticated = SignInAllowed);

        public void SignOut() => authenticated = false;

        /// <summary>
        /// Ignores start, rowCount, collection and timeSpan and fills only PlayerScore, from the
        /// best reported score or 0; the real platform asks the service for the requested rows.
        /// </summary>
        public void LoadScores(string board, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            Scores.TryGetValue(board, out long best);
            callback(new LeaderboardScoreData { PlayerScore = new LeaderboardScoreData.Score { formattedValue = best.ToString("N0") } });
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores.TryGetValue(board, out long best);
            Scores[board] = Math.Max(best, score);
            Debug.Log("leaderboard " + board + ": " + score);
            callback(true);
        }

        public void ReportProgress(string id, double progress, Action<bool> callback)
        {
            if (progress >= 100 && Achievements.Add(id))
                Debug.Log("achievement " + id);
            callback(true);
        }

        public void ShowLeaderboardUI() => Debug.Log("leaderboards: " + string.Join(", ", Scores.Select(s => s.Key + " " + s.Value)));

        public void ShowAchievementsUI() => Debug.Log("achievements: " + string.Join(", ", Achievements));
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { TopScores, PlayerCentered }
    public enum LeaderboardCollection { Public, Social }
    public enum LeaderboardTimeSpan { Daily, Weekly, AllTime }

    public class LeaderboardScoreData
    {
        public Score PlayerScore;

        public class Score
        {
            public string formattedValue;
        }
    }
}
