/*
 * The game's entry to notifications: reads and writes whether they are enabled.
 */
namespace WelbeVel.Notifications.Api
{
    public interface INotificationHandler
    {
        bool GetEnabledState();

        void SetEnabledState(bool isEnabled);
    }
}
