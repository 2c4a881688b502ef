/*
 * Keeps one ad object alive across scene loads and drives two ad SDKs: Chartboost for the
 * more-apps page and rewarded-video events, and Heyzap for interstitials. Awake registers the
 * first instance as the shared one and starts two delayed coroutines. After 0.2 s the first caches
 * the Chartboost more-apps page and, in the non-pro build, starts Heyzap and fetches an
 * interstitial; after 0.5 s the second tries to show one. The Chartboost handlers are attached in
 * OnEnable and detached in OnDisable, and only log, except that a completed rewarded video caches
 * the next one. Whether ads show is read from the shared Controller's pro flag and purchase state.
 */
using UnityEngine;
using System;
using System.Collections;
using ChartboostSDK;


public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and returned by SharedController; it stays null until some AdManager
    /// has run Awake.
    /// </summary>
    private static AdManager sharedInstance;

    void Awake()
    {
        if (sharedInstance == null)
        {
            sharedInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        StartCoroutine(StartHeyzap());
        StartCoroutine(ShowCB());
    }

    void OnEnable()
    {
        // Listen to all impression-related events
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didCacheInterstitial += didCacheInterstitial;

        Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
    }

    void OnDisable()
    {
        // Remove event handlers
        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        Chartboost.didCacheInterstitial -= didCacheInterstitial;

        Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
        Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
    }

    IEnumerator StartHeyzap()
    {
        yield return new WaitForSeconds(0.2f);
        Chartboost.cacheMoreApps(CBLocation.Default);

        // Controller.SharedController() must already be set when this runs, 0.2 s after Awake; the
        // pro build never starts Heyzap.
        if (Controller.SharedController().isProVersion == false)
        {
            print("start heyzap");
            HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
            HZInterstitialAd.fetch("default");
        }
    }

    IEnumerator ShowCB()
    {
        yield return new WaitForSeconds(0.5f);
        ShowChartboost();
    }

    public static AdManager SharedController()
    {
        return sharedInstance;
    }

    #region Delegate methods

    // Called when an rewarded video view fails to load
    void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
        print("failed to load video ad for location= " + location + " having error= " + error);
    }

    void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        print("failed to load Interstitial ad for location= " + location + " having error= " + error);
    }

    void didCacheInterstitial(CBLocation location)
    {
        print("didCacheInterstitial: " + location);
    }

    void didCacheRewardedVideo(CBLocation location)
    {
        Debug.Log("didCacheRewardedVideo: " + location);
    }

    void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        Debug.Log(string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
        // Caches another rewarded video at the default location, so one is ready again after each
        // completion.
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }
    #endregion
    #region Helpers

    public void ShowChartboost()
    {
        // Returns early for the pro build or when either unlimited purchase exists, so buying
        // either one stops interstitials.
        if (Controller.SharedController().isProVersion || Controller.SharedController().IsUnlimitedTimePurchased() || Controller.SharedController().IsUnlimitedDynamitePurchased())
        {
            return;
        }
        // Only on Android and iPhone players; in the editor and on other platforms nothing is
        // shown.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            print("show chartboost Interstitial");
            // Shows the current Heyzap interstitial and at once fetches the next one under the
            // same "default" tag.
            HZInterstitialAd.show("default");
            HZInterstitialAd.fetch("default");
        }
    }

    public void ShowChartboostMoreApps()
    {
        print("show cow more apps");
        Chartboost.showMoreApps(CBLocation.Default);
    }
    #endregion
}
