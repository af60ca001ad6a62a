/*
 * Animates a talking mouth on a UI Image by stepping through frames 0, 1, 2, 1, 0 of one of five
 * sprite sets, then repeating. SetSprite picks the set. SetPosition copies position and scale from
 * one of the myPos markers. StartAnim and StopAnimation act only when isScriptControl is set, and
 * stopping leaves frame 0 showing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LipControl : MonoBehaviour {
	
	public bool isScriptControl;
	public int myId;
	public GameObject[] myPos;
	public Sprite[] sprs0;
	public Sprite[] sprs1;
	public Sprite[] sprs2;
	public Sprite[] sprs3;
	public Sprite[] sprs4;
	Image myImg;
	Sprite[] curSprs;
	void Start () {
		myImg = GetComponent<Image> ();
		InitLipSetup ();
		print ("LipStart");
	}
	public void InitLipSetup  () {
		SetSprite(0);
		SetPosition (0);
	}
	/// <summary>
	/// Values outside 0 to 4 leave curSprs as it was. Any chosen set needs at least three sprites,
	/// because the animation reads indices 0 to 2.
	/// </summary>
	public void SetSprite (int n) {
		myId = n;
		if (myId == 0) {
			curSprs = sprs0;
		} else if (myId == 1) {
			curSprs = sprs1;
		} else if (myId == 2) {
			curSprs = sprs2;
		} else if (myId == 3) {
			curSprs = sprs3;
		} else if (myId == 4) {
			curSprs = sprs4;
		}
	}
	public void SetPosition (int n) {
		if (myPos.Length > 0) {
			myId = n;
			gameObject.SetPosition(myPos[myId]);
			gameObject.SetScale(myPos[myId]);
		}
	}
	/// <summary>
	/// One pass lasts about 0.55 s (0.1 + 0.1 + 0.2 + 0.1 + 0.05) and then starts a new pass, so
	/// the loop only ends through StopAllCoroutines.
	/// </summary>
	IEnumerator StartLipAnim (float delay) {
		yield return new WaitForSeconds(0);
		myImg.enabled = true;
		myImg.gameObject .SetSprite(curSprs [0],100, true);
		yield return new WaitForSeconds(0.1f);
		myImg.gameObject .SetSprite(curSprs [1],100, true);
		yield return new WaitForSeconds(0.1f);
		myImg.gameObject .SetSprite(curSprs [2],100, true);
		yield return new WaitForSeconds(0.2f);
		myImg.gameObject .SetSprite(curSprs [1],100, true);
		yield return new WaitForSeconds(0.1f);
		myImg.gameObject .SetSprite(curSprs [0],100, true);
		yield return new WaitForSeconds(0.05f);
		StartCoroutine (StartLipAnim(0));
	}
	
	public void StartAnim () {
		if (isScriptControl) {
			StopAllCoroutines ();
			StartCoroutine (StartLipAnim (0));
		}
	}
	
	public void StopAnimation () {
		if (isScriptControl) {
			myImg.gameObject .SetSprite(curSprs [0],100, true);
			StopAllCoroutines ();
		}
	}
}
