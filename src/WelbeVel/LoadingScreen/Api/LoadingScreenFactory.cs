/*
 * Gives the loading screen by name: "nullloadingscreen" a new NullLoadingScreen, any other name null.
 */
namespace WelbeVel.LoadingScreen.Api
{
    public class LoadingScreenFactory
    {
        public ILoadingScreen GetService(string name)
        {
            if (name == "nullloadingscreen")
            {
                return new NullLoadingScreen();
            }

            return null;
        }
    }
}
