using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface is required to provide the underlying native AdLoader implementation.    
    public interface IAdLoaderClient
    {
        // Raised when an ad is done loading.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Raised when an ad failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Starts loading a native ad.
        void LoadAd(AdRequest request);
    }
}
