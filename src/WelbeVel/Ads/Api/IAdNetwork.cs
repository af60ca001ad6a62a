/*
 * One ad network object that serves banners, interstitials and rewarded videos alike.
 */
namespace WelbeVel.Ads.Api
{
    public interface IAdNetwork : IBannerAd, IInterstitialAd, IRewardedVideoAd
    {
    }
}
