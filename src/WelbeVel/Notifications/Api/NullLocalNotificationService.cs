/*
 * Implements the local-notification interface with members that do nothing: cancel, post, schedule
 * and enable calls return at once, the enabled state always reads false, and neither event is
 * raised by this class, so callers can hold it in place of a real service.
 */
using System;

namespace WelbeVel.Notifications.Api
{
    public class NullLocalNotificationService : ILocalNotification
    {
        public event Action<Notification> OnNotificationClickedEvent;

        public event Action<Notification> OnNotificationReceivedEvent;

        public void CancelAllNotifications()
        {
        }

        public void CancelNotification(string notificationID)
        {
        }

        public bool GetEnabledState()
        {
            return false;
        }

        public void PostLocalNotification(Notification notification)
        {
        }

        public void ScheduleNotification(DateTime dateTime, Notification notification)
        {
        }

        public void ScheduleRepeatingNotification(DateTime dateTime, NotificationRepeatInterval interval, Notification notification)
        {
        }

        public void SetEnabledState(bool isEnabled)
        {
        }
    }
}
