/*
 * Loads a rewarded video when RequestRewardBasedVideo is called, shows it as soon as it loads, and
 * passes the reward on as OnRewardedEvent. It works through the ad library's shared instance,
 * which is taken and subscribed in Start, so requests must come after Start. Without a subscriber
 * the reward is dropped.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class RewardBasedVideoAdController : MonoBehaviour
{
    public string mAdUnitId;

    public event EventHandler OnRewardedEvent;

    private RewardBasedVideoAd mRewardBasedVideo;

    // Use this for initialization
    void Start()
    {
        mRewardBasedVideo = RewardBasedVideoAd.Instance;
        mRewardBasedVideo.OnAdLoaded += OnAdLoaded;
        mRewardBasedVideo.OnAdRewarded += OnAdRewarded;
    }

    public void RequestRewardBasedVideo()
    {
        mRewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), mAdUnitId);
    }

    // The video is shown as soon as it is loaded.
    private void OnAdLoaded(object aSender, EventArgs aArgs)
    {
        mRewardBasedVideo.Show();
    }

    private void OnAdRewarded(object aSender, EventArgs aArgs)
    {
        if (OnRewardedEvent != null)
        {
            OnRewardedEvent(this, EventArgs.Empty);
        }
    }
}
