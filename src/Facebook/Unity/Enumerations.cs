namespace Facebook.Unity
{
    /// <summary>
    /// Enumeration for the Share Dialog modes.
    /// </summary>
    public enum ShareDialogMode
    {
        /// <summary>
        /// Default share dialog mode. If app supports, native ios dialog is used, if not web dialog.
        /// Webplayer always uses the web dialog.
        /// </summary>
        AUTOMATIC,

        /// <summary>
        /// Native ios dialogs are used. WebPlayer doesn't support native dialogs.
        /// </summary>
        NATIVE,

        /// <summary>
        /// Web dialogs are used.
        /// </summary>
        WEB,

        /// <summary>
        /// FeedDialog is used.
        /// </summary>
        FEED
    }

    /// <summary>
    /// Enumeration for the Open Graph Action types.
    /// </summary>
    public enum OGActionType
    {
        /// <summary>
        /// An action that actually DOES something. For example, cook, swing, climb, etc.
        /// </summary>
        SEND,

        /// <summary>
        /// An action that solicits something from a user. For example, want, wish, desire, etc.
        /// </summary>
        ASKFOR,

        /// <summary>
        /// A meta action. For example, follow, fan, subscribe, like, achieve, etc.
        /// </summary>
        TURN
    }

    /// <summary>
    /// Enumeration for HTTP methods that are available in the Graph API.
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// Represents HTTP GET method.
        /// </summary>
        GET,

        /// <summary>
        /// Represents HTTP POST method.
        /// </summary>
        POST,

        /// <summary>
        /// Represents HTTP DELETE method.
        /// </summary>
        DELETE
    }
}
