/*
 * Events of an interstitial ad: available, fetch failed, shown, show failed and hidden.
 */
using System;

namespace WelbeVel.Ads.Api
{
    public interface IInterstitialAdEvents
    {
        event Action<string> OnInterstitialAdAvailable;

        event Action<string> OnInterstitialAdFetchFailed;

        event Action<string> OnInterstitialAdShow;

        event Action<string> OnInterstitialAdShowFailed;

        event Action<string> OnInterstitialAdHide;
    }
}
