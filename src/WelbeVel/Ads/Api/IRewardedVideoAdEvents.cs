/*
 * Events of a rewarded video ad: available, fetch failed, shown, show failed, hidden and watched
 * to the end.
 */
using System;

namespace WelbeVel.Ads.Api
{
    public interface IRewardedVideoAdEvents
    {
        event Action<string> OnRewardedVideoAdAvailable;

        event Action<string> OnRewardedVideoAdFetchFailed;

        event Action<string> OnRewardedVideoAdShow;

        event Action<string> OnRewardedVideoAdShowFailed;

        event Action<string> OnRewardedVideoAdHide;

        event Action<string> OnRewardedVideoAdResultComplete;
    }
}
