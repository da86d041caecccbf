// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi), a sign-in and leaderboard
// service: Authenticate signs a local player in, ReportScore keeps each board's best score, and
// ShowLeaderboardUI prints the default board.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;
        public static bool DebugLogEnabled;

        readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
        string defaultBoard;

        /// <summary>
        /// The configuration is ignored.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance ??= new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = instance ??= new PlayGamesPlatform();
            return instance;
        }

        public void SetDefaultLeaderboardForUI(string board) => defaultBoard = board;

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }
        public string userName => "Local player";
        public string id => "local";
        public bool underage => false;

        /// <summary>
        /// Sign-in always succeeds at once, with no dialog or network, unlike Play Games, which can
        /// fail or call back later.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bestScores[board] = Math.Max(score, bestScores.GetValueOrDefault(board));
            Debug.Log("Play Games: score " + score + " reported to " + board);
            callback(true);
        }

        public void ShowLeaderboardUI() =>
            Debug.Log("Play Games: leaderboard " + defaultBoard + ", best score " + bestScores.GetValueOrDefault(defaultBoard));
    }
}
