using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // This interface is required to provide the underlying native CustomNativeTemplateAd
    // implementation.
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();
        /// <summary>
        /// Image and text assets are both looked up by a string key. Images come back as raw bytes.
        /// </summary>
        byte[] GetImageByteArray(string key);
        List<string> GetAvailableAssetNames();
        string GetText(string key);
        void PerformClick(string assetName);
        void RecordImpression();
    }
}
