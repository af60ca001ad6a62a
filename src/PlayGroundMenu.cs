using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayGroundMenu : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Saves the chosen level in CommonManager.playLevelId before loading PlayGroundPlay, where
    /// PlayGround reads it on Start.
    /// </summary>
    public void LoadPlayLevel(int n)
    {
        CommonManager.playLevelId = n;
        SceneManager.LoadScene("PlayGroundPlay");
    }
}
