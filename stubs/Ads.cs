// Stand-ins for the ad and Play Games services, which are not rebuilt: Google Mobile Ads
// (GoogleMobileAds.Api), Unity Ads (UnityEngine.Advertisements) and Google Play Games
// (GooglePlayGames). No ad is fetched or drawn; showing one prints that it showed.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // Loaded at once; in Google Mobile Ads IsLoaded stays false until the request
            // completes.
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            UnityEngine.Debug.Log("Interstitial ad shown: " + adUnitId);
        }
    }
}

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
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        public static bool isShowing { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string zoneId)
        {
            return initialized;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("Video ad shown: " + zoneId);
            // Finished at once; Unity Ads calls back only when the ad closes, possibly Skipped or
            // Failed.
            options.resultCallback(ShowResult.Finished);
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Activate()
        {
            return new PlayGamesPlatform();
        }
    }
}
