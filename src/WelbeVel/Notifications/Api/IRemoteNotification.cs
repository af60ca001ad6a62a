/*
 * A remote (push) notification service: registers the device and keeps an enabled state.
 * NullRemoteNotificationService implements it.
 */
using System;

namespace WelbeVel.Notifications.Api
{
    public interface IRemoteNotification
    {
        event Action<string, string> OnFinishedRegister;

        event Action<Notification> OnNotificationClickedEvent;

        event Action<Notification> OnNotificationReceivedEvent;

        bool GetEnabledState();

        void RegisterForRemoteNotifications();

        void SetEnabledState(bool isEnabled);

        void UnRegisterForRemoteNotifiations();
    }
}
