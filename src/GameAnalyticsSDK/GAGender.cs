namespace GameAnalyticsSDK
{
    /// <summary>
    /// GameAnalytics gender used by 'Set gender event'
    /// </summary>
    public enum GAGender
    {
        /// <summary>
        /// Undefined. This value has no effect
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Set gender is male
        /// </summary>
        male = 1,

        /// <summary>
        /// Set gender is female
        /// </summary>
        female = 2
    }
}
