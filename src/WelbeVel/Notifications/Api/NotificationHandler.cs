/*
 * Passes the enabled state on to the local and remote notification services: a write goes to
 * both, a read comes from the local one.
 */
namespace WelbeVel.Notifications.Api
{
    public class NotificationHandler : INotificationHandler
    {
        private ILocalNotification _localNotification;
        private IRemoteNotification _remoteNotification;

        public NotificationHandler(ILocalNotification localNotification, IRemoteNotification remoteNotification)
        {
            _localNotification = localNotification;
            _remoteNotification = remoteNotification;
        }

        public bool GetEnabledState()
        {
            return _localNotification.GetEnabledState();
        }

        public void SetEnabledState(bool isEnabled)
        {
            _localNotification.SetEnabledState(isEnabled);
            _remoteNotification.SetEnabledState(isEnabled);
        }
    }
}
