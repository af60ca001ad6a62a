/*
 * Loads a mini-game or story scene chosen by index after a 0.3-second delay and shows the star
 * total saved in PlayerPrefs under "StarCount". An empty scene name at that index leaves the menu
 * as it is.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MiniGamesMenu : MonoBehaviour {

	public string[] MiniGamesLevels;
	public string[] StoryGamesLevels;
	int curLevel;
	public Text star_txt;

	// Use this for initialization
	void Start () {
		updateStarCount ();
	}
	public void PlayMiniGames(int n){
		curLevel = n;
		Invoke ("LoadMiniLevel",0.3f);
	}
	public void PlayStoryGames(int n){
		curLevel = n;
		Invoke ("LoadStoryLevel",0.3f);
	}
	private void LoadMiniLevel(){
		if(MiniGamesLevels[curLevel].Length > 0){
			SceneManager.LoadScene (MiniGamesLevels [curLevel]);
		}
	}
	private void LoadStoryLevel(){
		if(StoryGamesLevels[curLevel].Length > 0){
			SceneManager.LoadScene (StoryGamesLevels [curLevel]);
		}
	}
	private void updateStarCount(){
		int starCount = PlayerPrefs.GetInt ("StarCount", 0);
		star_txt.text = starCount.ToString ();
	}
}
