/*
 * The game's entry to ads: shows and preloads interstitials and rewarded videos, untagged or for a
 * tag, with callbacks, and shows or hides the banner. SingleAdvertisementHandler implements it.
 */
using System;

namespace WelbeVel.Ads.Api
{
    public interface IAdHandler
    {
        string Identifier { get; }

        void ShowInterstitialAd(Action onClosed, Action onFailed);

        void ShowInterstitialAd(string tag, Action onClosed, Action onFailed);

        void ShowRewardedVideoAd(Action onSucces, Action onClosed, Action onFailed);

        void ShowRewardedVideoAd(string tag, Action onSucces, Action onClosed, Action onFailed);

        void ShowBannerAd();

        void HideBannerAd();

        void PreloadInterstitialAd();

        void PreloadInterstitialAd(string tag);

        void PreloadRewardedVideoAd();

        void PreloadRewardedVideoAd(string tag);
    }
}
