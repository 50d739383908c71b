namespace Facebook.Unity.Mobile
{
    /// <summary>
    /// The native side calls these by name with a serialized message. Renaming them breaks that
    /// link.
    /// </summary>
    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        // Methods used by native sdk to return to Game

        /// <summary>
        /// Called when a AppInvite dialog is complete.
        /// </summary>
        /// <param name="message">Message wrapping the result of the action.</param>
        void OnAppInviteComplete(string message);

        /// <summary>
        /// Called when a fetch deferred app link is complete.
        /// </summary>
        /// <param name="message">Message wrapping the result of the fetch deferred app link.</param>
        void OnFetchDeferredAppLinkComplete(string message);
    }
}
