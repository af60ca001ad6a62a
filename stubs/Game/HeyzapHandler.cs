/*
 * Stand-in for the ads SDK's network object, which can't be had here. No ad is ever available:
 * a show reports show-failed through its event (with the tag, "default" when untagged), a banner
 * show reports its error, a preload or a banner hide reports nothing, and IsRewardedVideoAvailable
 * is false. Instance is one shared object, made on first use.
 */
using System;
using WelbeVel.Ads.Api;

public class HeyzapHandler : IAdNetwork
{
    private const string DefaultTag = "default";

    private static HeyzapHandler _instance;

    public static HeyzapHandler Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HeyzapHandler();
            }

            return _instance;
        }
    }

    public event Action<string> OnBannerAdLoaded;
    public event Action<string> OnBannerAdError;

    public event Action<string> OnInterstitialAdAvailable;
    public event Action<string> OnInterstitialAdFetchFailed;
    public event Action<string> OnInterstitialAdShow;
    public event Action<string> OnInterstitialAdShowFailed;
    public event Action<string> OnInterstitialAdHide;

    public event Action<string> OnRewardedVideoAdAvailable;
    public event Action<string> OnRewardedVideoAdFetchFailed;
    public event Action<string> OnRewardedVideoAdShow;
    public event Action<string> OnRewardedVideoAdShowFailed;
    public event Action<string> OnRewardedVideoAdHide;
    public event Action<string> OnRewardedVideoAdResultComplete;
    public event Action<string> OnRewardedVideoAdResultIncomplete;

    public void ShowBannerAd()
    {
        if (OnBannerAdError != null)
        {
            OnBannerAdError("no banner available");
        }
    }

    public void HideBannerAd()
    {
    }

    public void ShowInterstitialAd()
    {
        ShowInterstitialAd(DefaultTag);
    }

    public void ShowInterstitialAd(string tag)
    {
        if (OnInterstitialAdShowFailed != null)
        {
            OnInterstitialAdShowFailed(tag);
        }
    }

    public void PreloadInterstitialAd()
    {
    }

    public void PreloadInterstitialAd(string tag)
    {
    }

    public void ShowRewardedVideoAds()
    {
        ShowRewardedVideoAds(DefaultTag);
    }

    public void ShowRewardedVideoAds(string tag)
    {
        if (OnRewardedVideoAdShowFailed != null)
        {
            OnRewardedVideoAdShowFailed(tag);
        }
    }

    public void PreloadRewardedVideoAd()
    {
    }

    public void PreloadRewardedVideoAd(string tag)
    {
    }

    public bool IsRewardedVideoAvailable()
    {
        return false;
    }
}
