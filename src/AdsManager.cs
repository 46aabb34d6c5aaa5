/*
 * Each public method shows an ad from the first network that reports one ready. S1 tries a Heyzap
 * interstitial first and S2 a Heyzap video; both then fall back to Unity Ads. StartApp comes last,
 * with no readiness check, and newbackpress goes straight to it.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Heyzap;

// Shows the first ad that is ready: Heyzap, then Unity Ads, then StartApp.
public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Holds whichever AdsManager ran Awake most recently.
    /// </summary>
    static AdsManager instance = null;
    public static AdsManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void S1_Heyzap_Unity_StartApp()
    {
        if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();
        }
        else
        {
            Unity_StartApp();
        }
    }

    public void S2_Heyzap_Unity_StartApp()
    {
        if (HZVideoAd.IsAvailable())
        {
            HZVideoAd.Show();
        }
        else
        {
            Unity_StartApp();
        }
    }

    void Unity_StartApp()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            StartApp.StartAppWrapper.showAd();
        }
    }

    public void newbackpress()
    {
        StartApp.StartAppWrapper.showAd();
    }
}
