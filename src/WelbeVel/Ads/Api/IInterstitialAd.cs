/*
 * An ad network's interstitials: show and preload, untagged or for a tag, with outcomes reported
 * through the interstitial events.
 */
namespace WelbeVel.Ads.Api
{
    public interface IInterstitialAd : IInterstitialAdEvents
    {
        void ShowInterstitialAd();

        void ShowInterstitialAd(string tag);

        void PreloadInterstitialAd();

        void PreloadInterstitialAd(string tag);
    }
}
