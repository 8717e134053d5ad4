namespace GameAnalyticsSDK
{
    /// <summary>
    /// Platforms that can be configured for analytics.
    /// </summary>
    public enum GAPlatform
    {
        None = 0,
        iOS = 1,
        Android = 2
    }

    /// <summary>
    /// Platforms available when signing up.
    /// </summary>
    public enum GAPlatformSignUp
    {
        /// <summary>
        /// Numbering starts at 0 here, whereas in GAPlatform 0 means None.
        /// </summary>
        iOS = 0,
        Android = 1
    }
}
