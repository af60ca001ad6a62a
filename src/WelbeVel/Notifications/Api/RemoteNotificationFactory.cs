/*
 * Gives the remote notification service by name: "default" is the Null service, any other name
 * gives null.
 */
namespace WelbeVel.Notifications.Api
{
    public class RemoteNotificationFactory
    {
        public IRemoteNotification GetService(string name)
        {
            if (name == "default")
            {
                return new NullRemoteNotificationService();
            }

            return null;
        }
    }
}
