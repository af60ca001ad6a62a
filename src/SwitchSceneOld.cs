/*
 * Provides three public methods that all do the same thing: each passes the given scene name
 * straight to SceneManager.LoadScene, which replaces the currently loaded scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SwitchSceneOld : MonoBehaviour
{
    /// <summary>
    /// The name must match a scene included in the build settings, or Unity logs an error and does
    /// not load it.
    /// </summary>
    public void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    public void LoadLevelWithLoadingScreen(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    public void LoadLevelWithLoadingScreenAndAd(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }
}
