/*
 * Keeps one persistent overlay object that runs scene loads and timed fake loads as coroutines and
 * exposes their progress. Both paths follow the same sequence: set the busy flag, show the canvas,
 * black overlay and background, advance progress, hide the background, optionally show an ad
 * bounded by a timeout, hold for a fixed wait, then hide everything and clear the flag. Init must
 * supply the scene loader, ad handler and analytics handler before any load starts, since the
 * coroutines call them directly.
 */
using System.Collections;
using UnityEngine;
using WelbeVel.Ads.Api;
using WelbeVel.Analytics.Api;
using WelbeVel.LoadingScreen.Api;

namespace WelbeVel.LoadingScreen.Impl
{
    public class LoadingScreen : MonoBehaviour, ILoadingScreen
    {
        private static LoadingScreen _instance;
        public const float _waitTime = 2f;
        public const float _adTimeOut = 2f;

        [SerializeField] private GameObject _canvas;
        [SerializeField] private GameObject _blackOverlay;
        [SerializeField] private GameObject _background;

        private bool _isShowingAd;
        private float _currentProgress;

        private ISceneLoader _sceneLoader;
        private IAdHandler _adHandler;
        private IAnalyticsHandler _analyticsHandler;

        /// <summary>
        /// Set for the whole run of Loading or FakeLoading; while it is set, further requests for a
        /// shown or fake load are dropped rather than queued. The direct load does not check it.
        /// </summary>
        private bool _isLoading;

        public static LoadingScreen Instance
        {
            get { return _instance; }
        }

        public float Progress
        {
            get { return _currentProgress; }
        }

        public void Init(ISceneLoader sceneLoader, IAdHandler adHandler, IAnalyticsHandler analyticsHandler)
        {
            _sceneLoader = sceneLoader;
            _adHandler = adHandler;
            _analyticsHandler = analyticsHandler;
        }

        public void LoadSceneWithoutLoadingScreen(string name)
        {
            StartCoroutine(LoadScene(name));
        }

        public void LoadSceneAndShowLoadingScreen(string name, bool showAd)
        {
            if (!_isLoading)
            {
                StartCoroutine(Loading(name, showAd));
            }
        }

        public void ShowFakeLoadingScreen(float duration, bool showAd)
        {
            if (!_isLoading)
            {
                StartCoroutine(FakeLoading(duration, showAd));
            }
        }

        public void ShowLoadingScreen()
        {
            if (_canvas != null)
            {
                _canvas.SetActive(true);
            }

            ShowBackground();
        }

        public void HideLoadingScreen()
        {
            if (_canvas != null)
            {
                _canvas.SetActive(false);
            }
        }


        /// <summary>
        /// The first instance wins; later copies destroy their own GameObject. DontDestroyOnLoad
        /// keeps the survivor alive while a Single-mode load replaces the scene, and so keeps its
        /// running coroutines alive too.
        /// </summary>
        private void Awake()
        {
            if (_instance != null)
            {
                Destroy(gameObject);
                return;
            }

            _instance = this;

            DontDestroyOnLoad(this);
        }


        private void Start()
        {
            WelbeVelManager.LoadingScreenHandler.SetLoadingScreenInstance(this);
        }

        private void ShowBlackOverlay()
        {
            if (_blackOverlay != null)
            {
                _blackOverlay.SetActive(true);
            }
        }

        private void HideBlackOverlay()
        {
            if (_blackOverlay != null)
            {
                _blackOverlay.SetActive(false);
            }
        }

        private void ShowBackground()
        {
            if (_background != null)
            {
                _background.SetActive(true);
            }
        }

        private void HideBackground()
        {
            if (_background != null)
            {
                _background.SetActive(false);
            }
        }

        private IEnumerator Loading(string name, bool showAd)
        {
            _isLoading = true;
            ShowLoadingScreen();
            ShowBlackOverlay();

            _currentProgress = 0;

            // A one-second hold, half of _waitTime, lets the overlay appear before the scene is
            // swapped.
            yield return StartCoroutine(Wait(_waitTime / 2));
            yield return StartCoroutine(LoadScene(name));

            // Only the background goes away here; the canvas and black overlay stay up through the
            // ad and the final wait.
            HideBackground();

            if (showAd)
            {
                yield return StartCoroutine(ShowAd());
            }

            yield return StartCoroutine(Wait(_waitTime));

            HideBlackOverlay();
            HideLoadingScreen();

            _isLoading = false;

        }

        private IEnumerator FakeLoading(float duration, bool showAd)
        {
            _isLoading = true;
            ShowLoadingScreen();
            ShowBlackOverlay();

            _currentProgress = 0;

            yield return StartCoroutine(FakeWait(duration));

            HideBackground();

            if (showAd)
            {
                yield return StartCoroutine(ShowAd());
            }

            yield return StartCoroutine(Wait(_waitTime));

            HideBlackOverlay();
            HideLoadingScreen();

            _isLoading = false;
        }

        private IEnumerator LoadScene(string name)
        {
            _analyticsHandler.LogScreen(name);
            var async = _sceneLoader.LoadSceneAsync(name, LoadMode.Single);
            // Progress shows the loader's reported share as a percentage each frame until the load
            // finishes, then is set to 100.
            while (!async.isDone)
            {
                _currentProgress = async.progress * 100;
                yield return async.isDone;
            }

            _currentProgress = 100f;
        }

        private IEnumerator FakeWait(float duration)
        {
            float counter = 0;
            var isDone = false;
            // Durations under one second are raised to one. Progress is a percentage of elapsed
            // time: with a duration of 2 and frames of 0.5s it reads 25, 50, 75, 100, 125, stops
            // once the counter passes the duration, and is then pinned to 100.
            if (duration < 1f)
            {
                duration = 1f;
            }

            while (!isDone)
            {
                counter += Time.deltaTime;
                _currentProgress = (counter / duration) * 100;

                if (counter > duration)
                {
                    isDone = true;
                }

                yield return isDone;
            }

            _currentProgress = 100f;
        }

        private IEnumerator Wait(float waitTime)
        {
            float counter = 0;
            // Adds frame time until the total reaches waitTime, yielding one frame per step; for
            // example, 2 seconds at 60 fps takes about 120 frames.
            while (counter < waitTime)
            {
                counter += Time.deltaTime;
                yield return 0;
            }
        }

        private IEnumerator ShowAd()
        {
            float counter = 0;

            // Both callbacks push the counter to the timeout so the loop ends on its next check;
            // if neither fires, the loop ends after two seconds of frame time even if the ad is
            // still showing.
            System.Action onClosed = () =>
            {
                counter = _adTimeOut;
            };

            System.Action onFailed = () =>
            {
                counter = _adTimeOut;
            };

            _adHandler.ShowInterstitialAd(onClosed, onFailed);

            while (counter < _adTimeOut)
            {
                counter += Time.deltaTime;
                yield return 0;
            }
        }
    }
}
