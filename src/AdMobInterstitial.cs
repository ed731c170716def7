/*
 * Wraps a Google Mobile Ads interstitial in a Unity component that is reached through a static
 * instance found in the scene. RequestInterstitial replaces any earlier ad, attaches logging
 * handlers to the new one and starts a load. ShowInterstitial shows the ad only if it exists and
 * has finished loading, so a request must come first. ReklamiGoster is a coroutine that waits
 * frame by frame until the ad has loaded, then shows it.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobInterstitial : MonoBehaviour
{
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
    private static AdMobInterstitial _Instance;
    /// <summary>
    /// Static, so it counts ShowInterstitial calls across all instances, including calls that
    /// showed nothing; it feeds only the log.
    /// </summary>
    static int showCount=0;

    /// <summary>
    /// The scene is searched only while the cache is null, so a found instance is reused; if none
    /// exists, null is returned and the next access searches again.
    /// </summary>
    public static AdMobInterstitial Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = FindObjectOfType<AdMobInterstitial>();
            return _Instance;
        }
    }

    public void RequestInterstitial()
    {
        // Each call destroys the previous ad and creates a new one, so handlers attach to the new
        // ad only.
        if (interstitial != null)
            interstitial.Destroy();
        interstitial = new InterstitialAd(adUnitId);
        interstitial.AdLoaded += HandleInterstitialLoaded;
        interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.AdOpened += HandleInterstitialOpened;
        interstitial.AdClosing += HandleInterstitialClosing;
        interstitial.AdClosed += HandleInterstitialClosed;
        interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
        interstitial.LoadAd(createAdRequest());
        Debug.LogError("after LoadAd");
    }

    /// <summary>
    /// Registers the simulator as a test device on the request.
    /// </summary>
    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .Build();
    }

    System.Collections.IEnumerator ReklamiGoster()
    {
        // Requires RequestInterstitial to have run first, because interstitial is dereferenced on
        // every frame.
        while (!interstitial.IsLoaded())
        {
            yield return null;
        }

        interstitial.Show();
    }
    public void ShowInterstitial()
    {
        showCount++;
        Debug.LogError("intShowInterstitial"+showCount);
        // A missing or still-loading ad is skipped, and the show is not queued for later.
        if (interstitial != null)
        {
            if (interstitial.IsLoaded())
            {
                Debug.LogError("interstitial is loaded");
                interstitial.Show();
            }
        }
        if (interstitial == null)
        {Debug.LogError("2nd interstital is empty");}
    }


    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }
}
