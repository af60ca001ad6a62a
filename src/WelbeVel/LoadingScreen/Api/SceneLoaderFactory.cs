/*
 * Gives the scene loader by name: "default" is SceneLoader, any other name gives null.
 */
namespace WelbeVel.LoadingScreen.Api
{
    public class SceneLoaderFactory
    {
        public ISceneLoader GetService(string name)
        {
            if (name == "default")
            {
                return new SceneLoader();
            }

            return null;
        }
    }
}
