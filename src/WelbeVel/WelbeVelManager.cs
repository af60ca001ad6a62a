/*
 * Builds the shared advertising, notification, analytics and loading-screen handlers once, through
 * a static constructor, and exposes them as public static fields. Each service comes from a
 * factory looked up by a string key, mostly "default", and is wrapped in a handler. The one ad
 * handler is shared by the advertisement wrapper and the loading-screen handler, and the analytics
 * handler is passed on as well, so it must exist before the loading-screen handler is built.
 */
using UnityEngine;
using WelbeVel.Ads.Api;
using WelbeVel.Analytics.Api;
using WelbeVel.LoadingScreen.Api;
using WelbeVel.Notifications.Api;

namespace WelbeVel
{
    public static class WelbeVelManager
    {
        public const string Default = "default";

     
        public static IAdvertisement Advertisement;

        public static ILoadingScreenHandler LoadingScreenHandler;

        public static INotificationHandler NotificationHandler;

        public static IAnalyticsHandler AnalyticsHandler;
        /// <summary>
        /// Runs before the first access to any static member, so the fields are filled without an
        /// explicit setup call.
        /// </summary>
        static WelbeVelManager()
        {
            Init();
        }

        private static void Init()
        {
            AdNetworkFactory adNetworkFactory = new AdNetworkFactory();
            AdHandlerFactory adHandlerFactory = new AdHandlerFactory();

            var adNetwork = adNetworkFactory.GetService(Default); 
            var adHandler = adHandlerFactory.GetService(Default, adNetworkFactory);
         
            Advertisement = new WelbeVelAdvertisement(adHandler);

            LocalNotificationFactory localNotificationFactory = new LocalNotificationFactory();
            RemoteNotificationFactory remoteNotificationFactory = new RemoteNotificationFactory();

            var localNotification = localNotificationFactory.GetService(Default);
            var remoteNotification = remoteNotificationFactory.GetService(Default);
            NotificationHandler = new NotificationHandler(localNotification, remoteNotification);

            AnalyticsServiceFactory analyticsServiceFactory = new AnalyticsServiceFactory();

            var analyticsService = analyticsServiceFactory.GetService(Default);

            AnalyticsHandler = new AnalyticsHandler(analyticsService);

            SceneLoaderFactory sceneLoaderFactory = new SceneLoaderFactory();

            LoadingScreenFactory loadingScreenFactory = new LoadingScreenFactory();

            var sceneLoader = sceneLoaderFactory.GetService(Default);

            var loadingScreen = loadingScreenFactory.GetService("nullloadingscreen");

            // Needs AnalyticsHandler already assigned above; moving this earlier would pass null.
            LoadingScreenHandler = new LoadingScreenHandler(sceneLoader, adHandler, AnalyticsHandler);

            LoadingScreenHandler.SetLoadingScreenInstance(loadingScreen);

        }
    }
}
