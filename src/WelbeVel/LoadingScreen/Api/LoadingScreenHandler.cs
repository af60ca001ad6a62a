/*
 * Holds the scene loader, ad handler and analytics handler, and hands all three to each loading
 * screen set on it through its Init.
 */
using WelbeVel.Ads.Api;
using WelbeVel.Analytics.Api;

namespace WelbeVel.LoadingScreen.Api
{
    public class LoadingScreenHandler : ILoadingScreenHandler
    {
        private ISceneLoader _sceneLoader;
        private IAdHandler _adHandler;
        private IAnalyticsHandler _analyticsHandler;

        public LoadingScreenHandler(ISceneLoader sceneLoader, IAdHandler adHandler, IAnalyticsHandler analyticsHandler)
        {
            _sceneLoader = sceneLoader;
            _adHandler = adHandler;
            _analyticsHandler = analyticsHandler;
        }

        public void SetLoadingScreenInstance(ILoadingScreen loadingScreen)
        {
            loadingScreen.Init(_sceneLoader, _adHandler, _analyticsHandler);
        }
    }
}
