/*
 * Implements the remote-notification interface as a no-op: registration and enable calls do
 * nothing, GetEnabledState always returns false, and none of the three events is raised here.
 */
using System;

namespace WelbeVel.Notifications.Api
{
    public class NullRemoteNotificationService : IRemoteNotification
    {
        public event Action<string, string> OnFinishedRegister;

        public event Action<Notification> OnNotificationClickedEvent;

        public event Action<Notification> OnNotificationReceivedEvent;

        public bool GetEnabledState()
        {
            return false;
        }

        public void RegisterForRemoteNotifications()
        {
        }

        public void SetEnabledState(bool isEnabled)
        {
        }

        public void UnRegisterForRemoteNotifiations()
        {
        }
    }
}
