/*
 * The game-over screen of the mini-games: ShowStarOnly shows its panel with the stars collected.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {

	public static GameOver Instance;

	public GameObject Panel;
	public Text star_txt;

	void Awake () {
		Instance = this;
	}

	public void ShowStarOnly (int stars) {
		Panel.SetActive (true);
		star_txt.text = stars.ToString ();
	}
}
