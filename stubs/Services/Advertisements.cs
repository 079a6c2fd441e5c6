// Stand-in for Unity Ads (UnityEngine.Advertisements): supported on this player; a placement is
// ready once Initialize has been called; Show answers the ShowOptions.resultCallback on the next
// frame of the player loop with Finished. Nothing is shown.
//
// Test knobs (public statics, for this process):
//   Advertisement.SimulateNotReady = true        IsReady answers false (default false).
//   Advertisement.SimulatedResult = ShowResult.Skipped / Failed
//                                                what Show answers (default Finished).
//   Advertisement.ShownPlacements                the placements Show was asked for, in order.
//   Advertisement.ResetTestState()               back to the defaults, not initialized.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static readonly List<string> shown = new List<string>();

        public static bool SimulateNotReady;
        public static ShowResult SimulatedResult = ShowResult.Finished;

        public static IReadOnlyList<string> ShownPlacements
        {
            get { return shown; }
        }

        public static void ResetTestState()
        {
            SimulateNotReady = false;
            SimulatedResult = ShowResult.Finished;
            shown.Clear();
            initialized = false;
        }

        public static bool isSupported
        {
            get { return true; }
        }

        private static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            if (!initialized)
            {
                Debug.Log("Advertisement: initialized (game " + gameId + (testMode ? ", test mode)" : ")"));
            }
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized && !SimulateNotReady;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            shown.Add(placementId);
            ShowResult result = IsReady(placementId) ? SimulatedResult : ShowResult.Failed;
            Debug.Log("Advertisement: showing " + placementId + " (answers " + result + " next frame)");
            System.Action<ShowResult> callback = options == null ? null : options.resultCallback;
            if (callback != null)
            {
                EngineHost.NextFrame(() => callback(result));
            }
        }
    }
}
