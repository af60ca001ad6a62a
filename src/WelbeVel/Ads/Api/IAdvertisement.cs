/*
 * The plug-in's advertisement entry kept on WelbeVelManager. Nothing in the game calls a member
 * on it.
 */
namespace WelbeVel.Ads.Api
{
    public interface IAdvertisement
    {
    }
}
