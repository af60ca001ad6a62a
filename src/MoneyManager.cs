/*
 * Runs the cash-register exercise in order. The drawer is dragged open, each generated coin or
 * note is dragged into its matching slot, and the drawer is closed. A bill then slides out and is
 * dragged into the box, and the box is dragged to the character to finish. AnimDra alternates
 * between opening, which leads to EnableCoin, and closing, which leads to ShowBill. coinCount
 * tracks how many pieces remain to be placed. The character sprite, eye position and dress images
 * come from CommonManager at start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
	
public class MoneyManager : MonoBehaviour {
	public Camera myCamera;
	public SettingsManager settingsMngr;
	public EyeBlinkControl eyeBlinkCtrl;
	public GameObject moneyObj;
	public GameObject nextBtn;
	public GameObject moreBtn;
	public GameObject arrow;
	public GameObject hand;
	public GameObject dra;
	public GameObject character;
	public GameObject draPoint;
	public GameObject draPoint1;
	public GameObject pos1;
	public GameObject pos2;
	public GameObject bill;
	public GameObject billpos1;
	public GameObject billPos2;
	public GameObject dragBill;
	public GameObject box;
	public GameObject boxDragBill;
	public GameObject endPos;
	public Transform parentObj;
	public ParticleSystem partcle;
	public Text barTxt;
	public string levelMode;
	public Image[] modelPartImgs;
	public GameObject[] moneyies;
	public GameObject[] charPoses;
	public Sprite[] moeneySprs;
	public Sprite[] charSprs;
	public int[] rsVals;
	int coinCount;
	bool isOpened;
	Vector3 pos;
	GameObject curObj;
	ObjManager objMngr;
	void Start () {
		
		SetModelSprites ();
		SetCharSprite ();
		GenerateCorrency();
		
		// The money stays undraggable until the drawer has opened and EnableCoin runs.
		parentObj.gameObject.EnableDrag (false);
		
		EnableDra (draPoint);
	}
	void Update () {
		
	}
	void SetCharSprite () {
		if (charSprs.Length > 0) {
			character.SetSprite (charSprs [CommonManager.curCharId], 100, true);
		}
		 
		if (charPoses.Length > 0) {
					eyeBlinkCtrl.SetPosition (CommonManager.curCharId);
		}
	}
	void SetModelSprites () {
		for (int i = 0; i < modelPartImgs.Length; i++) {
				modelPartImgs [i].sprite = CommonManager.dress [i];
		}
	}
	void EnableDra (GameObject pos) {
		arrow.SetPositionAndVisible (pos, true);
		dra.EnableDrag (true);
	}
	public void AnimDra () {
		arrow.SetActive (false);
		// The first call opens the drawer; every later call closes it and leads on to ShowBill.
		if (isOpened == false) {
			isOpened = true;	
			dra.moveTo (pos1, pos2, .5f, gameObject, "EnableCoin");
		} else {
			dra.moveTo (pos2, pos1, .5f, gameObject, "ShowBill");
		}
		dra.EnableDrag (false);
		
	}
	void EnableCoin () {
		parentObj.gameObject.EnableDrag (true);
		hand.arrowhandAnim (parentObj.gameObject, draPoint1, 1);
	}
	void ShowBill () {
		bill.SetPosition (billpos1);
		bill.SetActive (true);
		
		bill.moveTo (billpos1, billPos2, 1f, gameObject, "ShowDragBill");
	}
	void ShowDragBill () {
		bill.SetActive (false);
		dragBill.SetActive (true);
		box.popUp (0, .5f, .7f);
		box.SetActive (true);
		hand.arrowhandAnim (dragBill, box, 1);
	}
	public void BeginDrag (GameObject obj) {
		hand.HideHand ();
		curObj = obj;
		obj.transform.SetAsLastSibling ();
		pos= obj.transform.position;
	}
	public void OnDrag () {
		curObj.getMousePosition ();
	}
	public void HitTest () {
		float dist = 0;
		objMngr = curObj.GetComponent<ObjManager> ();
		// Each piece's ObjManager.myGroup picks its target slot. Within distance 5 the piece snaps
		// there, hides, plays the reveal and counts down; otherwise it returns to its starting
		// local position.
		dist = curObj.getDistance (moneyies [objMngr.myGroup]);
		if (dist < 5) {
			curObj.transform.position = moneyies [objMngr.myGroup].transform.position;
			curObj.SetActive (false);
			curObj.EnableDrag (false);
			 
			 curObj.SetRotation(moneyies [objMngr.myGroup]);
			PlayReveal (moneyies [objMngr.myGroup]);
			coinCount --;
			// When the last piece is placed, the arrow moves to draPoint1 and the drawer can be
			// dragged again, this time to close it.
			if (coinCount == 0) {
				print ("Finished");
				EnableDra(draPoint1);
				
			}
			
		} else {
			curObj.transform.localPosition = objMngr.myStartPos;
		}
	}
	public void HitTest1 () { 
		float dist = 0;
		objMngr = curObj.GetComponent<ObjManager> ();
		dist = curObj.getDistance (box);
		print (dist);
		if (dist < 3) {
			curObj.SetActive (false);
			boxDragBill.SetActive (true);
			box.EnableDrag (true);
			hand.arrowhandAnim (box,character, 1);
		} else {
			curObj.transform.localPosition = objMngr.myStartPos;
		}
	}
	
	
	public void HitTest2 () {
		float dist = 0;
		objMngr = curObj.GetComponent<ObjManager> ();
		dist = curObj.getDistance (character);
		print (dist);
		if (dist < 3) {
			curObj.SetActive (false);
			character.moveTo (character,endPos, 1);
			LevelEnd ();
		} else {
			curObj.transform.localPosition = objMngr.myStartPos;
		}
	}
	void GenerateCorrency () {
		
		// Integer Random.Range excludes 25, so the displayed price is 15 to 24, for example 18.00.
		// The money generated uses the stored Money preference when one exists and falls back to
		// this price otherwise.
		int priceRange = Random.Range (15, 25);
		
		coinCount = CommonManager.GenerateMoney (PlayerPrefs.GetInt ("Money",priceRange), moneyObj, moeneySprs, rsVals, parentObj, 100).Length;
		barTxt.text = priceRange+".00";
	}
	void PlayReveal (GameObject obj) { 
		settingsMngr.RevealSnd ();
		partcle.gameObject.SetPosition (obj);
		partcle.Play ();
	}
	void LevelEnd () {
		nextBtn.SetActive (true);
		moreBtn.SetActive (true);
		settingsMngr.LevelFinishSnd ();
	}
}
