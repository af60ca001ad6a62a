/*
 * Scene loader that goes through the engine's SceneManager, with LoadMode turned into the
 * matching LoadSceneMode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WelbeVel.LoadingScreen.Api
{
    public class SceneLoader : ISceneLoader
    {
        public void LoadScene(string name, LoadMode mode)
        {
            SceneManager.LoadScene(name, ToLoadSceneMode(mode));
        }

        public AsyncOperation LoadSceneAsync(string name, LoadMode mode)
        {
            return SceneManager.LoadSceneAsync(name, ToLoadSceneMode(mode));
        }

        private static LoadSceneMode ToLoadSceneMode(LoadMode mode)
        {
            return mode == LoadMode.Additive ? LoadSceneMode.Additive : LoadSceneMode.Single;
        }
    }
}
