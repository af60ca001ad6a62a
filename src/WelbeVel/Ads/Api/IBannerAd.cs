/*
 * An ad network's banner: show and hide, with its outcome reported through the banner events.
 */
namespace WelbeVel.Ads.Api
{
    public interface IBannerAd : IBannerAdEvents
    {
        void ShowBannerAd();

        void HideBannerAd();
    }
}
