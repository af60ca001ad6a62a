/*
 * How often a scheduled local notification repeats. No caller names any interval.
 */
namespace WelbeVel.Notifications.Api
{
    public enum NotificationRepeatInterval
    {
    }
}
