// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements). Our own small stand-in written from the game's calls, not Unity's code.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static ShowResult? readyAd;

        // For tests only (the game never calls it): one ad is ready and ends with the given result.
        public static void TestReadyAd(ShowResult result)
        {
            readyAd = result;
        }

        // No ad network here: false unless a test readied an ad.
        public static bool isReady()
        {
            return readyAd != null;
        }

        public static void Show(string zoneId = null, ShowOptions options = null)
        {
            if (readyAd == null)
                return;
            ShowResult result = readyAd.Value;
            readyAd = null;
            Debug.Log("Unity Ads: an ad is shown (" + result + ")");
            if (options != null && options.resultCallback != null)
                options.resultCallback(result);
        }
    }
}
