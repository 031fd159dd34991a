// Stand-in for the Google Play Games sign-in service: no account and no network. Sign-in answers at
// once, signed in unless PlayerRefuses is set; scores and achievements are printed and kept in
// Engine.Said, and the leaderboard "opens" by printing the best score posted to it.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum Gravity { TOP, BOTTOM }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Empty in this stub, unlike the plugin's interface, which declares the saved-game calls.
    /// </summary>
    public interface ISavedGameClient { }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool PlayerRefuses;
        static readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public static PlayGamesPlatform Instance { get; private set; }
        public ILocalUser localUser => this;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            Engine.Log(PlayerRefuses ? "sign-in: refused" : "sign-in: signed in");
            callback(!PlayerRefuses);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            best[board] = Math.Max(score, best.GetValueOrDefault(board));
            Engine.Log("score " + board + " " + score);
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Engine.Log("achievement " + achievementID + " " + progress);
            callback(true);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            Engine.Log("increment " + achievementID + " " + steps);
            callback(true);
        }

        /// <summary>
        /// This stub ignores the gravity, while the plugin uses it to place its popups at the top
        /// or bottom of the screen.
        /// </summary>
        public void SetGravityForPopups(Gravity gravity) { }

        public void ShowLeaderboardUI(string board) => Engine.Log("leaderboard " + board + ": best " + best.GetValueOrDefault(board));
    }
}
