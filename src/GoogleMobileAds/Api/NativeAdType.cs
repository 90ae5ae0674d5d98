namespace GoogleMobileAds.Api
{
    // Defines each native ad type.
    public enum NativeAdType
    {
        /// <summary>
        /// CustomTemplate is the only native ad type defined here.
        /// </summary>
        CustomTemplate,
    }
}
