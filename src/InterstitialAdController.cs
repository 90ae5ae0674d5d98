/*
 * Loads an interstitial ad at Start and again on each RequestInterstitialAd, which replaces the
 * held ad. Show displays the ad only once it has loaded, and otherwise does nothing.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class InterstitialAdController : MonoBehaviour
{
    public string mAdUnitId;

    private InterstitialAd mInterstitialAd;

    // Use this for initialization
    void Start()
    {
        RequestInterstitialAd();
    }

    public void RequestInterstitialAd()
    {
        mInterstitialAd = new InterstitialAd(mAdUnitId);
        mInterstitialAd.LoadAd(new AdRequest.Builder().Build());
    }

    public void Show()
    {
        if (mInterstitialAd.IsLoaded())
        {
            mInterstitialAd.Show();
        }
    }
}
