namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the values that can be used to set the NativeAdType.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// The value used to set the NativeAdType to CustomTemplate.
        /// </summary>
        CustomTemplate
    }
}  // namespace GoogleMobileAds.Api
