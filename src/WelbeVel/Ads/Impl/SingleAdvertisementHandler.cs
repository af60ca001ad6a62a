/*
 * Adapts one ad network object to the game's ad handler interface for banners, interstitials and
 * rewarded videos. The constructor gets one network service, stores it in three format fields and
 * attaches forwarding handlers that pass the network's events to this class's public events. It
 * also starts the first interstitial and rewarded video preloads. Each Show call attaches its own
 * self-removing handlers that call the caller's success, close or failure callbacks. After a close
 * they preload the next ad, and after a fetch failure they preload again while a retry counter is
 * below RetryTimes. Tagged and untagged requests go to different network overloads, chosen by
 * whether the tag is null or empty.
 */
namespace WelbeVel.Ads.Impl
{
    using System;
    using WelbeVel.Ads.Api;

    /// <summary>
    /// Wrapper around one advertisement network, that holds an instance for each
    /// ad format.
    /// This implementation assumes that there is no multiple instances of one
    /// ad network, ie to serve multiple waterfall elements.
    /// </summary>
    public class SingleAdvertisementHandler : IAdHandler, IBannerAdEvents, IInterstitialAdEvents, IRewardedVideoAdEvents
    {
        #region constants

        // Github issue #161: Add constant for interstitial retry times.
        public const int RetryTimes = 5;

        #endregion constants

        #region members

        /// <summary>
        /// Banner role of the network. It is the same object as the other two format fields and is
        /// set once in the constructor.
        /// </summary>
        private IBannerAd _bannerAd;

        /// <summary>
        /// Interstitial role of the shared network object. Every interstitial show, preload and
        /// event subscription in this class goes through it.
        /// </summary>
        private IInterstitialAd _interstitialAd;

        /// <summary>
        /// Rewarded video role of the shared network object. Every rewarded video show, preload and
        /// event subscription in this class goes through it.
        /// </summary>
        private IRewardedVideoAd _rewardedVideoAd;

        // Github issue  #161: Retry fetching interstitial if it fails.
        private int _interstitialFetchRetryCounter = 0;

        /// <summary>
        /// Compared against RetryTimes (5) in the fetch-failure handler of ShowRewardedVideoAd,
        /// where a retry preload runs only while it is below 5; it is set back to 0 only when a
        /// rewarded video is shown with a non-empty tag.
        /// </summary>
        private int _rewardedVideoFetchRetryCounter = 0;

        #endregion members

        #region constructors and destructors

        /// <summary>
        /// Constructor, initialized by <see cref="AdNetworkFactory"/>.
        /// </summary>
        /// <param name="factory">Factory, that provides the desired network</param>
        public SingleAdvertisementHandler(IAdNetworkFactory factory)
        {
            // The service is requested with the key "default" and an empty argument array. The
            // result is assigned to all three format fields below, so one object has to act as
            // banner, interstitial and rewarded video ad at once, and all formats share its
            // events.
            var adNetwork = factory.GetService("default", new object[0]);
            this._bannerAd = adNetwork;
            this._interstitialAd = adNetwork;
            this._rewardedVideoAd = adNetwork;

            // Subscribing must come after the three fields are set, because each Subscribe method
            // uses its field right away. The interstitial and rewarded video subscriptions each
            // end with a preload, so constructing the handler already starts two fetches.
            this.SubscribeBannerEvents();
            this.SubscribeInterstitialEvents();
            this.SubscribeRewardedVideoEvents();

            // Logs the chosen network object through its string conversion, so the log shows which
            // network was created.
            UnityEngine.Debug.Log("SingleAdvertisementHandler - network " + adNetwork);
        }

        /// <summary>
        /// Unregisters from ad network events.
        /// </summary>
        ~SingleAdvertisementHandler()
        {
            // Only this handler's own public events are cleared here, so game listeners stop
            // receiving forwarded events; the forwarding lambdas that were added to the network's
            // events are not removed by these calls.
            this.UnSubscribeBannerEvents();
            this.UnSubscribeInterstitialEvents();
            this.UnSubscribeRewardedVideoEvents();
        }

        #endregion constructors and destructors

        #region public properties

        /// <summary>
        /// Gets the identifier <see cref="IAdHandler.Identifier" />.
        /// </summary>
        /// <value>
        /// The identifier "Single".
        /// </value>
        public string Identifier
        {
            get
            {
                // Fixed name reported for this handler kind, whichever network is wrapped.
                return "Single";
            }
        }

        #endregion public properties

        #region public methods            

        /// <summary>
        /// Shows an interstital ad with default tag.
        /// </summary>
        /// <param name="onClosed">Optional Callback, triggered when ad was closed.</param>
        /// <param name="onFailed">Optional Callback, triggered when ad was fetching or showing fails.</param>
        public void ShowInterstitialAd(Action onClosed, Action onFailed)
        {
            // Passing string.Empty makes the tagged overload take its no-tag branch, so the
            // network's parameterless show is called and the interstitial retry counter keeps its
            // current value.
            ShowInterstitialAd(string.Empty, onClosed, onFailed);
        }

        /// <summary>
        /// Triggers the display of an interstitial ad for the given tag.        
        /// </summary>
        /// <remarks>
        /// This method has no effect if the ad is not available or 
        /// <see cref="PreloadInterstitialAd"/> was not called before. 
        /// </remarks>
        /// <param name="tag">The tag that needs to match for ad to be shown</param>
        /// <param name="onClosed">Optional Callback, triggered when ad was closed.</param>
        /// <param name="onFailed">Optional Callback, triggered when ad was fetching or showing fails.</param>
        public void ShowInterstitialAd(string tag, Action onClosed, Action onFailed)
        {
            // Each handler variable is declared as null first so the lambda can capture its own
            // variable, which it needs to detach itself from the network event after it runs; a C#
            // local cannot be read inside its own initializer.
            Action<string> onFetchFailed = null;
            // On a fetch failure the caller's onFailed runs first, then a new preload for the same
            // tag starts while the retry counter is below RetryTimes. Example:
            // ShowInterstitialAd("level", ...) sets the counter to 0, a failure then sees 0 < 5
            // and calls PreloadInterstitialAd("level").
            onFetchFailed = (string mssg) =>
            {
                // fetching failed
                if (onFailed != null)
                {
                    onFailed();
                }

                // Github issue  #161: Retry fetching interstitial if it fails.
                if (this._interstitialFetchRetryCounter < RetryTimes)
                {
                    this._interstitialFetchRetryCounter++;
                    this.PreloadInterstitialAd(tag);
                }

                // Because the handler removes itself, this call's onFailed hears about one fetch
                // failure at most; a later failure is not reported to it.
                this._interstitialAd.OnInterstitialAdFetchFailed -= onFetchFailed;
            };

            Action<string> onShowFailed = null;
            // A failed show is only reported to the caller; unlike a fetch failure, it starts no
            // new preload.
            onShowFailed = (string mssg) =>
            {
                // showing failed
                if (onFailed != null)
                {
                    onFailed();
                }

                this._interstitialAd.OnInterstitialAdShowFailed -= onShowFailed;
            };

            Action<string> onClose = null;
            // When the ad is hidden, the caller's onClosed runs before the next ad with the same
            // tag is preloaded, so each shown ad leaves a new one loading for the next Show call.
            onClose = (string mssg) =>
            {
                // ad closed
                if (onClosed != null)
                {
                    onClosed.Invoke();
                }

                // preload next ad
                this.PreloadInterstitialAd(tag);

                this._interstitialAd.OnInterstitialAdHide -= onClose;
                this._interstitialAd.OnInterstitialAdFetchFailed -= onFetchFailed;
                this._interstitialAd.OnInterstitialAdShowFailed -= onShowFailed;
            };

            // The handlers are attached before the show request, so events the network raises
            // during or right after showing reach this call's callbacks. Each Show call adds its
            // own set; a handler whose event fires removes itself, and the close removes the set.
            this._interstitialAd.OnInterstitialAdFetchFailed += onFetchFailed;
            this._interstitialAd.OnInterstitialAdShowFailed += onShowFailed;
            this._interstitialAd.OnInterstitialAdHide += onClose;

            // A null or empty tag selects the network's untagged show. Only the tagged branch
            // resets the retry counter.
            if (tag == null || tag == string.Empty)
            {
                this._interstitialAd.ShowInterstitialAd();
            }
            else
            {
                // Example: tag "shop" calls the network's ShowInterstitialAd("shop") and then sets
                // the counter to 0, so a fetch failure reported afterwards can trigger a retry
                // preload.
                this._interstitialAd.ShowInterstitialAd(tag);

                // Github issue  #161: Reset _interstitialFetchRetryCounter to 0 when a request for a new ad is called.
                this._interstitialFetchRetryCounter = 0;
            }
        }

        /// <summary>
        /// Shows a rewarded video ad with default tag.
        /// </summary>
        /// <param name="onSucces">Optional Callback, triggered when ad was properly completed.</param>
        /// <param name="onClosed">Optional Callback, triggered when ad was closed.</param>
        /// <param name="onFailed">Optional Callback, triggered when ad was fetching or showing fails.</param>
        public void ShowRewardedVideoAd(Action onSucces, Action onClosed, Action onFailed)
        {
            // Passing string.Empty routes to the untagged network show, so the rewarded video
            // retry counter is not reset.
            ShowRewardedVideoAd(string.Empty, onSucces, onClosed, onFailed);
        }

        /// <summary>        
        /// Shows a rewarded video ad for the given tag.     
        /// </summary>
        /// <remarks>
        /// This method has no effect if the ad is not available or 
        /// <see cref="IRewardedVideoAd.PreloadRewardedVideoAd()"/> was not called before. 
        /// </remarks>
        /// <param name="tag">The tag that needs to match for ad to be shown</param>
        /// <param name="onSucces">Optional Callback, triggered when ad was properly completed.</param>
        /// <param name="onClosed">Optional Callback, triggered when ad was closed.</param>
        /// <param name="onFailed">Optional Callback, triggered when ad was fetching or showing fails.</param>
        public void ShowRewardedVideoAd(string tag,
                                        Action onSucces,
                                        Action onClosed,
                                        Action onFailed)
        {
            // Uses the same self-removing handler pattern as the interstitial path, plus a
            // completion handler that is the only place onSucces is called.
            Action<string> onFetchFailed = null;
            // Reports the fetch failure to onFailed, then preloads the same tag again while
            // _rewardedVideoFetchRetryCounter is below RetryTimes (5).
            onFetchFailed = (string mssg) =>
            {
                if (onFailed != null)
                {
                    onFailed.Invoke();
                }

                // Github issue  #161: Retry fetching rewardedVideo if it fails.
                if (this._rewardedVideoFetchRetryCounter < RetryTimes)
                {
                    this._rewardedVideoFetchRetryCounter++;
                    this.PreloadRewardedVideoAd(tag);
                }

                this._rewardedVideoAd.OnRewardedVideoAdFetchFailed -= onFetchFailed;
            };

            Action<string> onShowFailed = null;
            // Reports a failed show to the caller without starting a new fetch.
            onShowFailed = (string mssg) =>
                {
                    if (onFailed != null)
                    {
                        onFailed.Invoke();
                    }

                    this._rewardedVideoAd.OnRewardedVideoAdShowFailed -= onShowFailed;
                };

            Action<string> onComplete = null;
            // onSucces runs only when the network raises its result-complete event. Closing the
            // video reaches onClosed through the separate hide event, so a close without that
            // event calls onClosed but not onSucces.
            onComplete = (string mssg) =>
                {
                    if (onSucces != null)
                    {
                        onSucces();
                    }

                    this._rewardedVideoAd.OnRewardedVideoAdResultComplete -= onComplete;
                };

            Action<string> onClose = null;
            // After the caller's onClosed runs, a new rewarded video for the same tag is preloaded
            // so the next show can find one ready.
            onClose = (string mssg) =>
                {
                    if (onClosed != null)
                    {
                        onClosed.Invoke();
                    }

                    // preload next ad
                    this.PreloadRewardedVideoAd(tag);

                    this._rewardedVideoAd.OnRewardedVideoAdHide -= onClose;
                    this._rewardedVideoAd.OnRewardedVideoAdFetchFailed -= onFetchFailed;
                    this._rewardedVideoAd.OnRewardedVideoAdShowFailed -= onShowFailed;
                    this._rewardedVideoAd.OnRewardedVideoAdResultComplete -= onComplete;
                };

            // All four handlers are attached before the show request, so events raised while the
            // video is on screen reach this call's callbacks.
            this._rewardedVideoAd.OnRewardedVideoAdFetchFailed += onFetchFailed;
            this._rewardedVideoAd.OnRewardedVideoAdShowFailed += onShowFailed;
            this._rewardedVideoAd.OnRewardedVideoAdResultComplete += onComplete;
            this._rewardedVideoAd.OnRewardedVideoAdHide += onClose;

            // A null or empty tag uses the untagged show; only a tagged show resets the rewarded
            // video retry counter to 0.
            if (tag == null || tag == string.Empty)
            {
                this._rewardedVideoAd.ShowRewardedVideoAds();
            }
            else
            {
                this._rewardedVideoAd.ShowRewardedVideoAds(tag);

                // Github issue  #161: Reset _rewardedVideoFetchRetryCounter to 0 when a request for a new ad is called.
                this._rewardedVideoFetchRetryCounter = 0;
            }
        }
        
        /// <summary>
        /// Shows a banner ad.
        /// </summary>
        public void ShowBannerAd()
        {
            // Passes straight to the network. Banners take no tag and no per-call callbacks; their
            // outcome arrives only through OnBannerAdLoaded and OnBannerAdError.
            this._bannerAd.ShowBannerAd();
        }

        /// <summary>
        /// Hides the banner ad if shown.
        /// </summary>
        public void HideBannerAd()
        {
            // Passes straight to the network's hide, with no callback or state kept here.
            this._bannerAd.HideBannerAd();
        }

        /// <summary>
        /// Fetches a new interstitial ad with the default tag. 
        /// </summary>        
        public void PreloadInterstitialAd()
        {
            // Null takes the same untagged branch as an empty string in the overload below.
            PreloadInterstitialAd(null);
        }

        /// <summary>
        /// Fetches a new interstital ad for the given tag.
        /// </summary>
        /// <param name="tag">If the tag is null or empty, the default delegate chain is triggered.</param>
        public void PreloadInterstitialAd(string tag)
        {
            // Both null and empty select the parameterless network preload; any other string,
            // including one made only of spaces, is sent as a tag.
            if (tag == null || tag == string.Empty)
            {
                this._interstitialAd.PreloadInterstitialAd();
            }

            else
            {
                this._interstitialAd.PreloadInterstitialAd(tag);
            }
        }

        /// <summary>
        /// Fetches a new rewarded video ad for the default tag.
        /// </summary>        
        public void PreloadRewardedVideoAd()
        {
            // Null takes the untagged branch of the overload below, the same one the constructor's
            // first preload uses.
            PreloadRewardedVideoAd(null);
        }

        /// <summary>
        /// Fetches a new rewarded video ad for the given tag.
        /// </summary>
        /// <param name="tag">If the tag is null or empty, the default delegate chain is triggered.</param>
        public void PreloadRewardedVideoAd(string tag)
        {
            // Null or empty selects the parameterless rewarded video preload; every other string
            // is passed on as the tag.
            if (tag == null || tag == string.Empty)
            {
                this._rewardedVideoAd.PreloadRewardedVideoAd();
            }

            else
            {
                this._rewardedVideoAd.PreloadRewardedVideoAd(tag);
            }
        }


        #endregion public methods

        #region private methods

        /// <summary>
        /// Helper function that registers banner handler to events.
        /// </summary>
        private void SubscribeBannerEvents()
        {
            // banner as no tag
            Action<string> onBannerError = null;
            // Forwards each network banner error to this handler's OnBannerAdError if it has
            // listeners.
            onBannerError = (mssg) =>
                {
                    if (OnBannerAdError != null)
                    {
                        OnBannerAdError.Invoke(mssg);
                    }
                };

            Action<string> onBannerLoaded = null;
            // Forwards each of the network's banner-loaded messages to OnBannerAdLoaded.
            onBannerLoaded = (mssg) =>
                {
                    if (OnBannerAdLoaded != null)
                    {
                        OnBannerAdLoaded.Invoke(mssg);
                    }
                };

            // register to banner
            this._bannerAd.OnBannerAdError += onBannerError;
            // Both banner forwarders are attached once, when the constructor runs; nothing in this
            // class attaches them again.
            this._bannerAd.OnBannerAdLoaded += onBannerLoaded;
        }

        /// <summary>
        /// Helper function that registers interstital handler to events.
        /// </summary>
        private void SubscribeInterstitialEvents()
        {
            // interstitial as default tag
            Action<string> onInterstitialAdAvailable = null;
            // Every interstitial forwarder below follows one pattern. It passes the message to the
            // matching public event if that event has listeners, and stays attached for later
            // events.
            onInterstitialAdAvailable = (mssg) =>
                {
                    if (OnInterstitialAdAvailable != null)
                    {
                        OnInterstitialAdAvailable.Invoke(mssg);
                    }
                };

            Action<string> onInterstitialAdFetchFailed = null;
            onInterstitialAdFetchFailed = (mssg) =>
                {
                    if (OnInterstitialAdFetchFailed != null)
                    {
                        OnInterstitialAdFetchFailed.Invoke(mssg);
                    }
                };

            Action<string> onInterstitialAdHide = null;
            onInterstitialAdHide = (mssg) =>
                {
                    if (OnInterstitialAdHide != null)
                    {
                        OnInterstitialAdHide.Invoke(mssg);
                    }
                };

            Action<string> onInterstitialAdShow = null;
            onInterstitialAdShow= (mssg) =>
                {
                    if (OnInterstitialAdShow != null)
                    {
                        OnInterstitialAdShow.Invoke(mssg);
                    }
                };

            Action<string> onInterstitialAdShowFailed = null;
            onInterstitialAdShowFailed = (mssg) =>
                {
                    if (OnInterstitialAdShowFailed != null)
                    {
                        OnInterstitialAdShowFailed.Invoke(mssg);
                    }
                };

            // register to interstitial
            this._interstitialAd.OnInterstitialAdAvailable += onInterstitialAdAvailable;
            this._interstitialAd.OnInterstitialAdFetchFailed += onInterstitialAdFetchFailed;
            this._interstitialAd.OnInterstitialAdHide += onInterstitialAdHide;
            this._interstitialAd.OnInterstitialAdShow += onInterstitialAdShow;
            this._interstitialAd.OnInterstitialAdShowFailed += onInterstitialAdShowFailed;
            
            // The first untagged interstitial fetch starts only after all forwarders are attached,
            // so an availability or failure event raised by this fetch is not missed.
            this._interstitialAd.PreloadInterstitialAd();
        }

        /// <summary>
        /// Helper function that registers rewarded video ad handler to events.
        /// </summary>
        private void SubscribeRewardedVideoEvents()
        {
            // rewardedVideo as no tag, timed trigger.
            Action<string> onRewardedVideoAdAvailable = null;
            // Every rewarded video forwarder below follows the interstitial pattern. It passes each
            // message on and stays attached.
            onRewardedVideoAdAvailable = (mssg) =>
                {
                    if (OnRewardedVideoAdAvailable != null)
                    {
                        OnRewardedVideoAdAvailable.Invoke(mssg);
                    }
                };

            Action<string> onRewardedVideoAdFetchFailed = null;
            onRewardedVideoAdFetchFailed = (mssg) =>
                {
                    if (OnRewardedVideoAdFetchFailed != null)
                    {
                        OnRewardedVideoAdFetchFailed.Invoke(mssg);
                    }
                };

            Action<string> onRewardedVideoAdHide = null;
            onRewardedVideoAdHide = (mssg) =>
                {
                    if (OnRewardedVideoAdHide != null)
                    {
                        OnRewardedVideoAdHide.Invoke(mssg);
                    }
                };

            Action<string> onRewardedVideoAdResultComplete = null;
            onRewardedVideoAdResultComplete = (mssg) =>
                {
                    if (OnRewardedVideoAdResultComplete != null)
                    {
                        OnRewardedVideoAdResultComplete.Invoke(mssg);
                    }
                };

            Action<string> onRewardedVideoAdShow = null;
            onRewardedVideoAdShow = (mssg) =>
                {
                    if (OnRewardedVideoAdShow != null)
                    {
                        OnRewardedVideoAdShow.Invoke(mssg);
                    }
                };

            Action<string> onRewardedVideoAdShowFailed = null;
            onRewardedVideoAdShowFailed = (mssg) =>
                {
                    if (OnRewardedVideoAdShowFailed != null)
                    {
                        OnRewardedVideoAdShowFailed.Invoke(mssg);
                    }                    
                };

            // register to rewardedVideo
            this._rewardedVideoAd.OnRewardedVideoAdAvailable += onRewardedVideoAdAvailable;
            this._rewardedVideoAd.OnRewardedVideoAdFetchFailed += onRewardedVideoAdFetchFailed;
            this._rewardedVideoAd.OnRewardedVideoAdHide += onRewardedVideoAdHide;
            this._rewardedVideoAd.OnRewardedVideoAdResultComplete += onRewardedVideoAdResultComplete;
            this._rewardedVideoAd.OnRewardedVideoAdShow += onRewardedVideoAdShow;
            this._rewardedVideoAd.OnRewardedVideoAdShowFailed += onRewardedVideoAdShowFailed;

            // The first untagged rewarded video fetch starts after all six forwarders are
            // attached, so its result events can be forwarded.
            this._rewardedVideoAd.PreloadRewardedVideoAd();
        }

        /// <summary>
        /// Helper function that unregisters all banner handlers. 
        /// </summary>
        private void UnSubscribeBannerEvents()
        {
            // unregister banner handler
            this.OnBannerAdError = null;
            // Setting an event to null inside its declaring class drops all of its listeners at
            // once; only this class's events are cleared here, not the network's.
            this.OnBannerAdLoaded = null;

        }

        /// <summary>
        /// Helper function that unregisters all interstitial handlers.
        /// </summary>
        private void UnSubscribeInterstitialEvents()
        {
            // unregister interstitial handler
            this.OnInterstitialAdAvailable = null;
            // Clears all five interstitial events, so no game listener receives interstitial
            // notifications through this handler afterward.
            this.OnInterstitialAdFetchFailed = null;
            this.OnInterstitialAdHide = null;
            this.OnInterstitialAdShow = null;
            this.OnInterstitialAdShowFailed = null;
        }

        /// <summary>
        /// Helper function that unregisters all rewarded video ad handlers.
        /// </summary>
        private void UnSubscribeRewardedVideoEvents()
        {
            // unregister rewarded video handler
            this.OnRewardedVideoAdAvailable = null;
            // Clears all six rewarded video events, including the result-complete event that game
            // listeners may rely on for reward handling.
            this.OnRewardedVideoAdFetchFailed  = null;
            this.OnRewardedVideoAdHide = null;
            this.OnRewardedVideoAdResultComplete = null;            
            this.OnRewardedVideoAdShow = null;
            this.OnRewardedVideoAdShowFailed = null;
        }

        #endregion private methods

        #region events

        /// <summary>
        /// Triggered when the banner ad was loaded <see cref="IBannerAdEvents.OnBannerAdLoaded"/>.
        /// </summary>
        public event Action<string> OnBannerAdLoaded;

        /// <summary>
        /// Trigerred when the banner ad fetching failed <see cref="IBannerAdEvents.OnBannerAdError"/>.
        /// </summary>
        public event Action<string> OnBannerAdError;

        /// <summary>
        ///  Called when an interstitial ad is available to be shown <see cref="IInterstitialAdEvents.OnInterstitialAdAvailable" />.
        /// </summary>
        public event Action<string> OnInterstitialAdAvailable;

        /// <summary>
        /// Called just before an interstitial ad is shown <see cref="IInterstitialAdEvents.OnInterstitialAdShow" />
        /// This can be used to pause the game or the background music and the like.
        /// </summary>
        public event Action<string> OnInterstitialAdShow;

        /// <summary>
        /// Called after an interstitial ad is no longer on screen <see cref="IInterstitialAdEvents.OnInterstitialAdHide" />
        /// Opposite of above <see cref="OnInterstitialAdShow"/>. 
        /// </summary>
        public event Action<string> OnInterstitialAdHide;

        /// <summary>
        /// <see cref="IInterstitialAdEvents.OnInterstitialAdShowFailed" />.
        /// </summary>
        public event Action<string> OnInterstitialAdShowFailed;

        /// <summary>
        /// Called when an interstitial ad fetch failed <see cref="IInterstitialAdEvents.OnInterstitialAdFetchFailed" />.
        /// </summary>
        public event Action<string> OnInterstitialAdFetchFailed;

        /// <summary>
        ///  Called when an rewarded video ad is available to be shown <see cref="IRewardedVideoAdEvents.OnRewardedVideoAdAvailable" />.
        /// </summary>
        public event Action<string> OnRewardedVideoAdAvailable;

        /// <summary>
        /// Called just before an rewarded video ad is shown <see cref="IRewardedVideoAdEvents.OnRewardedVideoAdShow" />.
        /// This can be used to pause the game or the background music and the like.
        /// </summary>
        public event Action<string> OnRewardedVideoAdShow;

        /// <summary>
        /// Called after an rewarded video ad is no longer on screen <see cref="IRewardedVideoAdEvents.OnRewardedVideoAdHide" />.
        /// Opposite of above <see cref="OnRewardedVideoAdShow" />.
        /// </summary>
        public event Action<string> OnRewardedVideoAdHide;

        /// <summary>
        /// Called when an rewarded video ad fails to show <see cref="IRewardedVideoAdEvents.OnRewardedVideoAdShowFailed" />.
        /// </summary>
        public event Action<string> OnRewardedVideoAdShowFailed;

        /// <summary>
        /// Called when an rewarded video ad fetch fails <see cref="IRewardedVideoAdEvents.OnRewardedVideoAdFetchFailed" />.
        /// </summary>
        public event Action<string> OnRewardedVideoAdFetchFailed;

        /// <summary>
        /// OnRewardedVideoAdResultComplete described in or <see cref="IRewardedVideoAdEvents"/>for more details.
        /// </summary>
        public event Action<string> OnRewardedVideoAdResultComplete;

        #endregion events
    } 
}
