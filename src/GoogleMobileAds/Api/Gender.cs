namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the values that can be used to set the Gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// The value used to set the Gender to Unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// The value used to set the Gender to Male.
        /// </summary>
        Male,

        /// <summary>
        /// The value used to set the Gender to Female.
        /// </summary>
        Female,
    }
}  // namespace GoogleMobileAds.Api
