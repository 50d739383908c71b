namespace GameAnalyticsSDK
{
    ///<summary>
    /// GameAnalytics error severity for logging an error event
    ///</summary>
    public enum GAErrorSeverity
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Debug
        /// </summary>
        Debug = 1,

        /// <summary>
        /// Info severity
        /// </summary>
        Info = 2,

        /// <summary>
        /// Warning severity
        /// </summary>
        Warning = 3,

        /// <summary>
        /// Error severity
        /// </summary>
        Error = 4,

        /// <summary>
        /// Critical severity
        /// </summary>
        Critical = 5
    }
}
