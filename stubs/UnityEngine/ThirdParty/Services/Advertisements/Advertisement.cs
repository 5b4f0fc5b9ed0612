// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ever ready; showing one ends Failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported => false;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return false;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (showOptions != null && showOptions.resultCallback != null)
            {
                // The callback gets Failed at once, inside Show, whereas Unity Ads reports the
                // result only after the ad has run or failed.
                showOptions.resultCallback(ShowResult.Failed);
            }
        }
    }
}
