namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Inexact is first and is therefore the default value. Changing the order changes what an
    /// unset field selects.
    /// </summary>
    public enum NotificationExecuteMode
    {
        /// <summary>
        /// Simple mode with maximum accuracy of planning. Require permission RECEIVE_BOOT_COMPLETED.
        /// </summary>
        Inexact,

        /// <summary>
        /// Execute notification in exact time. Can be ignored on long sleep of device.
        /// </summary>
        Exact,

        /// <summary>
        /// Execute notification in exact time and on long sleep of device.
        /// </summary>
        ExactAndAllowWhileIdle
    }
}
