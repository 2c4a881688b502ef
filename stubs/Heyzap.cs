// Stand-in for the Heyzap ad service's SDK, plain: no ads are loaded; it prints when an
// interstitial would show.
using UnityEngine;

public static class HeyzapAds
{
    public const int FLAG_NO_OPTIONS = 0;
    internal static bool started;

    public static void start(string publisherId, int options)
    {
        started = true;
    }
}

public static class HZInterstitialAd
{
    internal static bool fetched;

    public static void fetch(string tag)
    {
        fetched = HeyzapAds.started;
    }

    /// <summary>
    /// Shows only an interstitial fetched after start; it is used up.
    /// </summary>
    public static void show(string tag)
    {
        if (fetched)
        {
            fetched = false;
            Debug.Log("Heyzap: interstitial shown at " + tag);
        }
    }
}
