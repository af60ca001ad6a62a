/*
 * Loads scenes by name, at once or as an operation that reports its progress.
 */
using UnityEngine;

namespace WelbeVel.LoadingScreen.Api
{
    public interface ISceneLoader
    {
        void LoadScene(string name, LoadMode mode);

        AsyncOperation LoadSceneAsync(string name, LoadMode mode);
    }
}
