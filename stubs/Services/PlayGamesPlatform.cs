// Stand-in for the Google Play Games plug-in (GooglePlayGames.PlayGamesPlatform and the client
// configuration builder of GooglePlayGames.BasicApi). Activate() makes the platform Social.Active;
// it answers like Unity's social API stand-in (see Social.cs); ShowLeaderboardUI logs the board
// it was asked for.
//
// Test knobs (public statics, for this process):
//   PlayGamesPlatform.RefuseSignIn = true   the next Authenticate calls answer not signed in
//                                           (default false: signed in).
//   PlayGamesPlatform.ReportedScores        every score reported, in order, as (board, score).
//   PlayGamesPlatform.ReportedProgress      the last progress reported per achievement id.
//   PlayGamesPlatform.LeaderboardsShown     the board ids ShowLeaderboardUI was asked for.
//   PlayGamesPlatform.ScoresOf(board)       the kept scores of a board, best first (as LoadScores).
//   PlayGamesPlatform.ResetTestState()      forgets all of the above and signs the user out.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : UnityEngine.SocialPlatforms.Local
    {
        private static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }

        public static bool RefuseSignIn
        {
            get { return SocialService.RefuseSignIn; }
            set { SocialService.RefuseSignIn = value; }
        }

        public static IReadOnlyList<KeyValuePair<string, long>> ReportedScores
        {
            get { return SocialService.Scores; }
        }

        public static IReadOnlyDictionary<string, double> ReportedProgress
        {
            get { return SocialService.Progress; }
        }

        public static IReadOnlyList<string> LeaderboardsShown
        {
            get { return SocialService.LeaderboardsShown; }
        }

        public static IScore[] ScoresOf(string board)
        {
            return SocialService.ScoresOf(board);
        }

        public static void ResetTestState()
        {
            SocialService.Reset();
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            if (DebugLogEnabled)
            {
                Debug.Log("PlayGamesPlatform: initialized (saved games " + (configuration != null && configuration.SavedGamesEnabled) + ")");
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            SocialService.LeaderboardsShown.Add(leaderboardId);
            Debug.Log("PlayGamesPlatform: leaderboard shown: " + leaderboardId);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        internal bool SavedGamesEnabled;

        private PlayGamesClientConfiguration(bool savedGames)
        {
            SavedGamesEnabled = savedGames;
        }

        public class Builder
        {
            private bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration(savedGames);
            }
        }
    }
}
