// Stand-in for Unity Monetization (ads): not supported here and no ad is ever ready; showing one ends Failed.
namespace UnityEngine.Monetization
{
    public enum ShowResult { Finished, Skipped, Failed }

    public delegate void ShowAdFinishCallback(ShowResult result);

    public class PlacementContent
    {
        public bool ready => false;
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show(ShowAdFinishCallback finishCallback)
        {
            if (finishCallback != null)
            {
                finishCallback(ShowResult.Failed);
            }
        }
    }

    public static class Monetization
    {
        /// <summary>Ads run on mobile platforms only.</summary>
        public static bool isSupported => false;
        public static bool isInitialized { get; private set; }

        /// <summary>
        /// Both arguments are ignored and isInitialized is true at once; Unity Monetization
        /// initializes in the background.
        /// </summary>
        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return false;
        }

        /// <summary>The ad content of a placement; null: no ad is available.</summary>
        public static PlacementContent GetPlacementContent(string placementId)
        {
            return null;
        }
    }
}
