// Stand-in for Google Play Games (sign-in service): Activate makes it Social's platform; the local
// user signs in, and reported scores and achievement progress are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames;

public class PlayGamesPlatform : ISocialPlatform
{
    private class LocalUser : ILocalUser
    {
        public string id => "local";
        public bool authenticated { get; private set; }
        public void Authenticate(Action<bool> callback)
        {
            // Sign-in here always succeeds at once, while the real service can fail or be
            // cancelled.
            authenticated = true;
            callback?.Invoke(true);
        }
    }

    private class Score : IScore
    {
        public string userID { get; set; }
        public long value { get; set; }
        public string formattedValue => value.ToString();
    }

    public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
    public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
    public int leaderboardShown;

    public static PlayGamesPlatform Instance { get; private set; }
    public ILocalUser localUser { get; } = new LocalUser();

    public static PlayGamesPlatform Activate()
    {
        Instance = new PlayGamesPlatform();
        Social.Active = Instance;
        return Instance;
    }

    public void ReportProgress(string achievementID, double progress, Action<bool> callback)
    {
        achievements[achievementID] = progress;
        callback?.Invoke(true);
    }

    public void ReportScore(long score, string board, Action<bool> callback)
    {
        scores[board] = score;
        callback?.Invoke(true);
    }

    public void LoadScores(string leaderboardID, Action<IScore[]> callback) =>
        callback(scores.TryGetValue(leaderboardID, out var s) ? new IScore[] { new Score { userID = localUser.id, value = s } } : new IScore[0]);

    public void ShowLeaderboardUI()
    {
        leaderboardShown++;
        Debug.Log("Leaderboard: " + string.Join(", ", scores.Select(p => $"{p.Key} {p.Value}")));
    }
}
