// Stand-in for the mobile ads plugin's API: no network; loading succeeds at once, an
// interstitial's Show prints one line, a rewarded video rewards at once, as if watched to the end.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class InterstitialAd
    {
        private string mAdUnitId;
        private bool mLoaded;

        public InterstitialAd(string aAdUnitId)
        {
            mAdUnitId = aAdUnitId;
        }

        public void LoadAd(AdRequest aRequest) => mLoaded = true;
        public bool IsLoaded() => mLoaded;

        public void Show()
        {
            mLoaded = false;
            Console.WriteLine("[ad] interstitial " + mAdUnitId + " shown");
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdRewarded;

        private bool mLoaded;

        public void LoadAd(AdRequest aRequest, string aAdUnitId)
        {
            mLoaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        // A loaded video shows once and rewards.
        public void Show()
        {
            if (mLoaded)
            {
                mLoaded = false;
                OnAdRewarded?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
