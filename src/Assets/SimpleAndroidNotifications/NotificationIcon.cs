/*
 * Icon choices for a notification; members number from zero in declaration order, so inserting one
 * renumbers every later icon.
 */
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Chest,
        Bell,
        Biohazard,
        Clock,
        Cloud,
        Coin,
        Crown,
        Diamond,
        Dollar,
        Event,
        Gear,
        Heart,
        Message,
        Power,
        Return,
        Save,
        Search,
        Skull,
        Star,
        Sync,
        Wrench
    }
}
