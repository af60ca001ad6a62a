using UnityEngine;
using UnityEngine.SceneManagement;

public class BackOut : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKey (KeyCode.Escape)) {
			SceneManager.LoadScene ("MiniGameMenu");
		}

	}
}
