namespace GameAnalyticsSDK
{
    /// <summary>
    /// GameAnalytics resource flow type used by resource events
    /// </summary>
    public enum GAResourceFlowType
    {
        /// <summary>
        /// Undefined. This value has no effect
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Source resource event flow type
        /// </summary>
        Source = 1,

        /// <summary>
        /// Sink resource event flow type
        /// </summary>
        Sink = 2
    }
}
