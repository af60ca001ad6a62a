/*
 * Events of a banner ad: loaded, or failed with an error message.
 */
using System;

namespace WelbeVel.Ads.Api
{
    public interface IBannerAdEvents
    {
        event Action<string> OnBannerAdLoaded;

        event Action<string> OnBannerAdError;
    }
}
