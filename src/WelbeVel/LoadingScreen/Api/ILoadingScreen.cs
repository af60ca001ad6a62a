/*
 * A loading overlay that loads scenes, shows timed fake loads and reports their progress.
 * LoadingScreen and NullLoadingScreen implement it; Init must run before any load.
 */
using WelbeVel.Ads.Api;
using WelbeVel.Analytics.Api;

namespace WelbeVel.LoadingScreen.Api
{
    public interface ILoadingScreen
    {
        float Progress { get; }

        void Init(ISceneLoader sceneLoader, IAdHandler adHandler, IAnalyticsHandler analyticsHandler);

        void LoadSceneAndShowLoadingScreen(string name, bool showAd);

        void LoadSceneWithoutLoadingScreen(string name);

        void ShowFakeLoadingScreen(float duration, bool showAd);

        void ShowLoadingScreen();

        void HideLoadingScreen();
    }
}
