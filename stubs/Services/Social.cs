// Stand-in for Unity's social API (Social and UnityEngine.SocialPlatforms: sign-in, leaderboards,
// achievements). Social forwards to the active platform: before GooglePlayGames.PlayGamesPlatform
// .Activate() that is the plain local platform (SocialPlatforms.Local), afterwards the Play Games
// stand-in. Both answer the same way, from one set of kept values (SocialService):
// Authenticate answers signed in, unless a test set PlayGamesPlatform.RefuseSignIn = true;
// ReportScore / ReportProgress keep what was reported and answer true (false, keeping nothing,
// when the user is not signed in); LoadScores answers the kept scores of that board, best first.
// Every answer comes at once, before the call returns. Test access: see PlayGamesPlatform.
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get
            {
                if (active == null)
                {
                    active = new Local();
                }
                return active;
            }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, System.Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void LoadScores(string leaderboardID, System.Action<IScore[]> callback)
        {
            Active.LoadScores(leaderboardID, callback);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, System.Action<bool> callback);
        void ReportProgress(string achievementID, double progress, System.Action<bool> callback);
        void LoadScores(string leaderboardID, System.Action<IScore[]> callback);
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(System.Action<bool> callback);
    }

    public interface IScore
    {
        string leaderboardID { get; }
        long value { get; }
        string formattedValue { get; }
        int rank { get; }
    }

    // The platform Social uses until another is activated.
    public class Local : ISocialPlatform
    {
        public ILocalUser localUser
        {
            get { return SocialService.User; }
        }

        public void ReportScore(long score, string board, System.Action<bool> callback)
        {
            SocialService.ReportScore(score, board, callback);
        }

        public void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
        {
            SocialService.ReportProgress(achievementID, progress, callback);
        }

        public void LoadScores(string leaderboardID, System.Action<IScore[]> callback)
        {
            SocialService.LoadScores(leaderboardID, callback);
        }
    }

    // The one player on this device.
    internal sealed class LocalUser : ILocalUser
    {
        private bool signedIn;

        public bool authenticated
        {
            get { return signedIn; }
        }

        public void Authenticate(System.Action<bool> callback)
        {
            signedIn = !SocialService.RefuseSignIn;
            Debug.Log(signedIn ? "Social: signed in" : "Social: sign-in refused");
            if (callback != null)
            {
                callback(signedIn);
            }
        }

        internal void SignOut()
        {
            signedIn = false;
        }
    }

    internal sealed class Score : IScore
    {
        public string leaderboardID { get; internal set; }
        public long value { get; internal set; }
        public int rank { get; internal set; }

        public string formattedValue
        {
            get { return value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }
    }

    // What the sign-in, leaderboard and achievement services keep, in memory, for this process.
    internal static class SocialService
    {
        internal static bool RefuseSignIn;
        internal static readonly LocalUser User = new LocalUser();
        internal static readonly List<KeyValuePair<string, long>> Scores = new List<KeyValuePair<string, long>>();
        internal static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
        internal static readonly List<string> LeaderboardsShown = new List<string>();

        internal static void ReportScore(long score, string board, System.Action<bool> callback)
        {
            bool ok = User.authenticated;
            if (ok)
            {
                Scores.Add(new KeyValuePair<string, long>(board, score));
            }
            if (callback != null)
            {
                callback(ok);
            }
        }

        internal static void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
        {
            bool ok = User.authenticated;
            if (ok)
            {
                Progress[achievementID] = progress;
            }
            if (callback != null)
            {
                callback(ok);
            }
        }

        internal static IScore[] ScoresOf(string board)
        {
            var kept = new List<long>();
            foreach (KeyValuePair<string, long> pair in Scores)
            {
                if (pair.Key == board)
                {
                    kept.Add(pair.Value);
                }
            }
            kept.Sort((a, b) => b.CompareTo(a));
            var answer = new IScore[kept.Count];
            for (int i = 0; i < kept.Count; i++)
            {
                answer[i] = new Score { leaderboardID = board, value = kept[i], rank = i + 1 };
            }
            return answer;
        }

        internal static void LoadScores(string board, System.Action<IScore[]> callback)
        {
            IScore[] answer = ScoresOf(board);
            if (callback != null)
            {
                callback(answer);
            }
        }

        internal static void Reset()
        {
            RefuseSignIn = false;
            User.SignOut();
            Scores.Clear();
            Progress.Clear();
            LeaderboardsShown.Clear();
        }
    }
}
