/*
 * An ad network's rewarded videos: show and preload, untagged or for a tag, with outcomes reported
 * through the rewarded video events.
 */
namespace WelbeVel.Ads.Api
{
    public interface IRewardedVideoAd : IRewardedVideoAdEvents
    {
        void ShowRewardedVideoAds();

        void ShowRewardedVideoAds(string tag);

        void PreloadRewardedVideoAd();

        void PreloadRewardedVideoAd(string tag);
    }
}
