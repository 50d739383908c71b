namespace GameAnalyticsSDK
{
    /// <summary>
    /// GameAnalytics progression status used by progression events
    /// </summary>
    public enum GAProgressionStatus
    {
        /// <summary>
        /// Undefined. This value has no effect
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Start progression status used in progression events
        /// </summary>
        Start = 1,

        /// <summary>
        /// Complete progression status used in progression events
        /// </summary>
        Complete = 2,

        /// <summary>
        /// Fail progression status used in progression events
        /// </summary>
        Fail = 3
    }
}
