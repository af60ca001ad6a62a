/*
 * Passes button calls to the static sceneSlide instance, so that instance must have run Awake
 * first.
 */
using UnityEngine;

public class SceneSwitch : MonoBehaviour {

	// Use this for initialization
	void Start () {}

    public void loadLevelRight(string s)         
    {
        sceneSlide.Instance.loadLevelRight(s);
    }
    public void loadLevelLeft(string s)
    {
        sceneSlide.Instance.loadLevelLeft(s);
    }
}
