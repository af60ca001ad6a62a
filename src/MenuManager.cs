/*
 * Drives the level-select menu. It dresses the character model from CommonManager.dress and can
 * make each level button bob vertically. When a button is clicked, it plays the click sound, waits
 * 0.3 s and loads the scene named at that index in levelNames. StartLoopAnim sets up one button
 * per frame, choosing its direction and amplitude and flagging it ready. Update moves only flagged
 * buttons, and clearing a button's flag in LoadLevel freezes it in place.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class MenuManager : MonoBehaviour {
	public bool isAnimationOn;
	public bool isAnimationRandomMode;
	public string[] levelNames;
	public GameObject[] btns;
	public GameObject[] Model1Parts;
	float[] posY;
	float[] randRanges;
	float[] randSpeeds;
	bool[] isReached;
	private SettingsManager settingsMngr;
	void Start () {
		settingsMngr = GameObject.Find ("SettingPanel").GetComponent<SettingsManager> ();
		if (isAnimationOn) {
			isReached = new bool[btns.Length];
			posY = new float[btns.Length];
			randRanges = new float[btns.Length];
			randSpeeds = new float[btns.Length];
			StartCoroutine (StartLoopAnim ());
		}
		GetChar1ModelSprites ();
	}
	void GetChar1ModelSprites () {
		for (int i = 0; i < Model1Parts.Length; i++) {
			if (CommonManager.dress [i] != null) {
				Model1Parts [i].SetSprite (CommonManager.dress [i], 100, true);
			}
		}
	} 
	IEnumerator StartLoopAnim () {
		for (int i = 0; i < btns.Length; i++) {
			if (isAnimationRandomMode) {
				// Integer Random.Range excludes its upper bound, so n is 0 or 1 and each button
				// gets direction -1 or 1. Without random mode, even indices get -1 and odd ones
				// get 1.
				int n = Random.Range (0, 2);
				if (n == 0) {
					randSpeeds [i] = -1;
				} else {
					randSpeeds [i] = 1;
				}
			} else {
				if (i % 2 == 0) {
					randSpeeds [i] = -1;
				} else {
					randSpeeds [i] = 1;
				}
			}
			randRanges[i] = Random.Range (0.2f, 0.25f);
			posY [i] = btns [i].GetPosition ().y;
			isReached[i] = true;
			yield return new WaitForSeconds(0);
		}
	}
	void Update () {
		if (isAnimationOn) {
			for (int i = 0; i < btns.Length; i++) {
				if (isReached[i]) {
					btns [i].SetPosition (btns[i].GetPosition ().x, posY[i] + randRanges[i]*Mathf.Sin (randSpeeds [i] * Time.time), btns[i].GetPosition ().z);
				}
			}
		}
	}
	public void LoadLevel (int n) {
		if (isAnimationOn) {
			isReached[n] = false;
		}
		settingsMngr.BtnClickSnd ();
		StartCoroutine (Load(n));
	}
	IEnumerator Load (int n) {
		yield return new WaitForSeconds (0.3f);
		SceneManager.LoadScene (levelNames [n]);
	}
}
