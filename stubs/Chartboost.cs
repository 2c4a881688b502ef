// Stand-in for the Chartboost ad service's SDK, plain: no ads are loaded; it prints what it
// would show.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        private readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum CBImpressionError
    {
    }

    public static class Chartboost
    {
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static void cacheMoreApps(CBLocation location)
        {
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            // Here the cache event fires at once within the call; the real SDK fires it later,
            // once the video has downloaded.
            if (didCacheRewardedVideo != null)
            {
                didCacheRewardedVideo(location);
            }
        }

        public static void showMoreApps(CBLocation location)
        {
            Debug.Log("Chartboost: more apps shown at " + location);
        }
    }
}
