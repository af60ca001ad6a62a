/*
 * Gives the local notification service by name: "default" is the Null service, any other name
 * gives null.
 */
namespace WelbeVel.Notifications.Api
{
    public class LocalNotificationFactory
    {
        public ILocalNotification GetService(string name)
        {
            if (name == "default")
            {
                return new NullLocalNotificationService();
            }

            return null;
        }
    }
}
