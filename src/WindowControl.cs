/*
 * Toggles the bedroom window between open and closed, playing matching window and light animations
 * and telling the cat. The state is stored in "WindowBedroom", where 0 means open and 1 means
 * closed, and defaults to closed; Start restores it.
 */
using UnityEngine;

public class WindowControl : MonoBehaviour {

	public GameObject window;
	public GameObject Light;
	bool isWindowOpen;


	// Use this for initialization
	void Start () {
		
		if (PlayerPrefs.GetInt ("WindowBedroom", 1) == 0) {
			isWindowOpen = true;
			window.Play ("WindowOpen",true);
			Light.Play ("LightOff", true);

		} else {

			window.Play ("WindowClose",true);
			Light.Play ("LightOn", true);
			isWindowOpen = false;
		}

	}

	public void OpenCloseShutter()
	{

		if (!isWindowOpen) {
			isWindowOpen = true;
			window.Play ("WindowOpen", true);
			Light.Play ("LightOff", true);
			// The cat is told 1 when the window opens and 0 when it closes.
			CatBehaviour.Instance.windowCloseCheck (1);
			PlayerPrefs.SetInt ("WindowBedroom", 0);


		} else {
			isWindowOpen = false;
			window.Play ("WindowClose",true);
			Light.Play ("LightOn", true);
			CatBehaviour.Instance.windowCloseCheck (0);
			PlayerPrefs.SetInt ("WindowBedroom", 1);


		}

	}

	// Update is called once per frame
	void Update () {
	}
}
