/*
 * A local notification service: posts, schedules and cancels notifications on the device and keeps
 * an enabled state. NullLocalNotificationService implements it.
 */
using System;

namespace WelbeVel.Notifications.Api
{
    public interface ILocalNotification
    {
        event Action<Notification> OnNotificationClickedEvent;

        event Action<Notification> OnNotificationReceivedEvent;

        void CancelAllNotifications();

        void CancelNotification(string notificationID);

        bool GetEnabledState();

        void PostLocalNotification(Notification notification);

        void ScheduleNotification(DateTime dateTime, Notification notification);

        void ScheduleRepeatingNotification(DateTime dateTime, NotificationRepeatInterval interval, Notification notification);

        void SetEnabledState(bool isEnabled);
    }
}
