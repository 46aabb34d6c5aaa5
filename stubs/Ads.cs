// Stand-ins for the ad SDKs (StartApp, Heyzap, Unity Ads). No ad server is reachable here: Heyzap
// and Unity Ads never have an ad ready, and a StartApp ad is a printed line.
using System;

namespace StartApp
{
    public static class StartAppWrapper
    {
        static bool loaded;

        public static void loadAd()
        {
            loaded = true;
        }

        public static void showAd()
        {
            if (loaded)
            {
                Console.WriteLine("StartApp ad");
                loaded = false;
            }
        }

        // True when a loaded ad was shown.
        public static bool onBackPressed(string gameObjectName)
        {
            bool shown = loaded;
            showAd();
            return shown;
        }
    }
}

namespace Heyzap
{
    public static class HZInterstitialAd
    {
        public static bool IsAvailable() => false;

        public static void Show()
        {
            Console.WriteLine("Heyzap interstitial ad");
        }
    }

    public static class HZVideoAd
    {
        public static bool IsAvailable() => false;

        public static void Show()
        {
            Console.WriteLine("Heyzap video ad");
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() => false;

        public static void Show()
        {
            Console.WriteLine("Unity ad");
        }
    }
}
