/*
 * A notification passed to and from the notification services. Nothing in the game reads or
 * sets any of its data.
 */
namespace WelbeVel.Notifications.Api
{
    public class Notification
    {
    }
}
