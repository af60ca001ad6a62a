/*
 * Stands in for the overlay without showing anything: loads go straight to the scene loader,
 * progress stays at 0, and the show, hide and fake-loading calls do nothing. Init must run before
 * any load, because the load path uses all three stored handlers.
 */
using UnityEngine;
using WelbeVel.Ads.Api;
using WelbeVel.Analytics.Api;

namespace WelbeVel.LoadingScreen.Api
{
    public class NullLoadingScreen : ILoadingScreen
    {
        private ISceneLoader _sceneLoader;
        private IAdHandler _adHandler;
        private IAnalyticsHandler _analyticsHandler;


        public NullLoadingScreen()
        {
        }

        public float Progress
        {
            get { return 0f; }
        }

        public void HideLoadingScreen()
        {
           
        }

        public void Init(ISceneLoader sceneLoader, IAdHandler adHandler, IAnalyticsHandler analyticsHandler)
        {
            _sceneLoader = sceneLoader;
            _adHandler = adHandler;
            _analyticsHandler = analyticsHandler;
        }

        public void LoadSceneAndShowLoadingScreen(string name, bool showAd)
        {
            LoadSceneWithoutLoadingScreen(name);
        }

        public void LoadSceneWithoutLoadingScreen(string name)
        {
           // Requests an interstitial with empty callbacks and does not wait for it, so logging
           // and the scene load follow at once in the same call.
           _adHandler.ShowInterstitialAd(()=> {/*do nothing*/},()=> {/*do nothing*/});
            _analyticsHandler.LogScreen(name);
            _sceneLoader.LoadScene(name, LoadMode.Single);
        }

        public void ShowFakeLoadingScreen(float duration, bool showAd)
        {
        }

        public void ShowLoadingScreen()
        {
        }
    }
}
