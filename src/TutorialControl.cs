using UnityEngine;
using UnityEngine.SceneManagement;
public class TutorialControl : MonoBehaviour {


	// Use this for initialization
	void Start () {

	
		if (PlayerPrefs.GetInt (SceneManager.GetActiveScene().name, 0) == 0) {

			gameObject.SetActive (true);
			PlayerPrefs.SetInt (SceneManager.GetActiveScene ().name, 1);

		} else 
		{
			gameObject.SetActive (false);
			CatBehaviour.Instance.EnterCat ();

		}
	}
		
	// Update is called once per frame
	void Update () {
		
	}


}
