namespace Facebook.Unity.Mobile
{
    using System;

    /// <summary>
    /// These are members that exist only on mobile builds. They are kept out of IFacebook so that
    /// other platforms need not implement them.
    /// </summary>
    internal interface IMobileFacebook : IFacebook
    {
        /// <summary>
        /// Gets or sets the preferred mode with which ShareDialog will be shown.
        /// </summary>
        ShareDialogMode ShareDialogMode { get; set; }

        /// <summary>
        /// A method to enable users to send AppInvites to their Facebook friends.
        /// </summary>
        /// <param name="appLinkUrl">The Uri that points to the target app's deep link content.</param>
        /// <param name="previewImageUrl">The Uri that points to an image for the preview item in the AppInvite.</param>
        /// <param name="callback">Callback.</param>
        void AppInvite(
            Uri appLinkUrl,
            Uri previewImageUrl,
            FacebookDelegate<IAppInviteResult> callback);

        /// <summary>
        /// A method to fetch applink data from Facebook for deferred deep linking into an app.
        /// </summary>
        /// <param name="callback">A callback fired upon completion of the fetch.</param>
        void FetchDeferredAppLink(FacebookDelegate<IAppLinkResult> callback);
    }
}
