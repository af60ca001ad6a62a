/*
 * Sets up the loading screen in use with the plug-in's scene loader, ad handler and analytics
 * handler.
 */
namespace WelbeVel.LoadingScreen.Api
{
    public interface ILoadingScreenHandler
    {
        void SetLoadingScreenInstance(ILoadingScreen loadingScreen);
    }
}
