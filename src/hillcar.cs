/*
 * The runner's car. RunnerCatCollision sets petrol and calls updateScore for each star it picks up,
 * which counts the stars and shows the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class hillcar : MonoBehaviour {

	public int petrol;
	public Text star_txt;
	int starCount;

	public void updateScore () {
		starCount++;
		star_txt.text = starCount.ToString ();
	}
}
