/*
 * Runs a drawer version of the money exercise driven by Open and Close animations. The drawer is
 * clicked open, and each generated piece is dragged to its slot and parented to the drawer.
 * Clicking the drawer closed after every piece is in calls LevelEnd, which fires OnComplete and
 * deactivates this object. StartDra resets the state and generates a fresh set, so the object can
 * be started again. LevelEnd1 shows the end-of-level buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MoneyManagerDra : MonoBehaviour {
	public SettingsManager settingsMngr;
	public GameObject moneyObj;
	public GameObject nextBtn;
	public GameObject moreBtn;
	public GameObject arrow;
	public GameObject hand;
	public GameObject hAd;
	public GameObject flowerP;
	public GameObject dra;
	public Transform parentObj;
	public ParticleSystem partcle;
	public Text barTxt;
	public string levelMode;
	public Image[] modelPartImgs;
	public GameObject[] moneyies;
	public Sprite[] moeneySprs;
	public int[] rsVals;
	public UnityEvent OnComplete;
	
	int coinCount;
	bool isDraOpen;
	Vector3 startPos;
	GameObject curObj;
	ObjManager objMngr;
	void Start () {
		StartDra ();
		SetModelSprites ();
	}
	void Update () {
	}
	void SetModelSprites () {
		for (int i = 0; i < modelPartImgs.Length; i++) {
			if (CommonManager.dress [i] != null) {
			}
		}
	}
	public void StartDra () {
		
		gameObject.SetActive (true);
		isDraOpen = false;
		arrow.SetPositionAndVisible (dra, true);
		dra.EnableDrag (true);
		parentObj.gameObject.EnableDrag (false);
		GenerateCorrency ();
		
	}
	public void DraControl () {
		// isDraOpen flips on every call, and the money drag or the level end follows after a 1.5 s
		// delay.
		if (!isDraOpen) {
			dra.Play ("Open", true);
			Invoke ("StartDrag", 1.5f);
		} else {
			dra.Play ("Close", true);
			Invoke ("LevelEnd", 1.5f);
		}
		isDraOpen = !isDraOpen;
		dra.EnableDrag (false);
		arrow.SetActive (false);
	}
	void StartDrag () {
		dra.EnableAnimation (false);
		parentObj.gameObject.EnableDrag (true);
		// The hand hint runs from the money to the slot at index 2 of moneyies.
		hand.arrowhandAnim (parentObj.gameObject, moneyies [2], 1);
	}
	public void BeginDrag (GameObject obj) {
	 
		hand.HideHand ();
		curObj = obj;
		startPos= obj.transform.position;
	}
	public void OnDrag () { 
		curObj.getMousePosition ();
		curObj.transform.SetAsLastSibling ();
	}
	public void HitTest () {
		float dist = 0;
		objMngr = curObj.GetComponent<ObjManager> ();
		dist = curObj.getDistance (moneyies [objMngr.myGroup]);
		// A piece is placed only when it is within distance 1 and the drawer is open; otherwise it
		// goes back to where its drag began.
		if (dist < 1 && isDraOpen == true) {
			curObj.SetPosition (moneyies [objMngr.myGroup]);
			curObj.EnableDrag (false);
			curObj.transform.SetParent (dra.transform);
			PlayReveal (curObj);
			coinCount --;
			if (coinCount == 0) {
				dra.EnableDrag (true);
				arrow.SetPositionAndVisible (dra, true);
			}
			
		} else { 
			curObj.SetPosition (startPos);
			
		}
	}
	void PlayReveal (GameObject obj) {
		settingsMngr.RevealSnd ();
		partcle.gameObject.SetPosition (obj);
		partcle.Play ();
	}
	void GenerateCorrency () {
		// With no stored Money preference, the amount defaults to 10.
		coinCount = CommonManager.GenerateMoney (PlayerPrefs.GetInt ("Money",10), moneyObj, moeneySprs, rsVals, parentObj, 100).Length;
	}
	public void LevelEnd () {
		OnComplete.Invoke ();
		gameObject.SetActive (false);
	}
	public void LevelEnd1 () {
		nextBtn.SetActive (true);
		settingsMngr.LevelFinishSnd ();
		if (hAd != null) {
			hAd.SetActive (true);
		}
		moreBtn.SetActive (true);
	}
}
