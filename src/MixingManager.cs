/*
 * Runs a drag-each-ingredient-into-the-bowl step. Table items are shown in sets, and only the item
 * at curCount may be dropped, with an animated hand hinting at it. A correct drop shows the
 * matching bowl item and plays its sound; after AnimTime[n] the tool is restored and the next item
 * is asked for. When a set ends, checkLevelEnd either pops up the next set, or, in custom mode
 * with listeners, fires that set's CustomEvent and waits for ProceedOncustomEvent. After the last
 * set, OnComplete runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
public class MixingManager : MonoBehaviour {
	
	SettingsManager settingMngr; 
	public Sprite[] BowlItemSprs;
	public int[] soundIds;
	
	public int MixingToolID = 5;
	//Index to start mixing, all the item before it will be mixed. 
	//This mechanics is for making batter/dough that reuqire all except mixingtool
	public GameObject[] groups;
	public GameObject[] TableItems;
	public GameObject[] BowlItems;
	public GameObject[] BowlItemsAnim;
	public GameObject[] DragItems;
	public GameObject[] Arrow;
	public GameObject AD;
	public GameObject nextBtn;
	public GameObject doneBtn;
	public GameObject moreBtn;
	public GameObject MixPart;
	public GameObject Bowl;
	public GameObject HandArrow;
	public GameObject curObj;
	public GameObject Panel;
	public ParticleSystem rewP;
	public string skipObjects;
	public string levelName;
	public int[] ItemSeperator;
	public int curDragID;
	public int askID;
	public int endIndx;
	public int setCount;
	public int startIndx;
	public float[] AnimTime;
	public bool isWorking;
	public bool isOnStart = true;
	public bool isSkipped;
	public bool isCustomMode;
	float dist;
	private int curCount;
	private float popSpeed = 1f;
	public UnityEvent OnComplete;
	public UnityEvent[] CustomEvent;
	Vector3 Pos;
	void Start () {
		
		
		 settingMngr = GameObject.Find ("SettingPanel").GetComponent<SettingsManager> ();
		for (int i =0; i < TableItems.Length; i++) { 
			// BeginDragItems parses this index-based name to learn which item is being dragged.
			TableItems [i].name = i.ToString ();
			TableItems [i].SetScale (0);
			TableItems [i].EnableDrag (false);
			BowlItems [i].SetActive (false);
			if (BowlItemsAnim [i] != null)
				BowlItemsAnim [i].SetActive (false);
		}
		
		if (isOnStart) {
			Invoke ("InitLevel", 1f);
		}
	}
	public void InitLevel () {
		endIndx = TableItems.Length;
		// With separators, the first set is indices 0 up to ItemSeperator[0]. For example,
		// separators {3, 2} show items 0 to 2 first.
		if(ItemSeperator.Length>0)
		endIndx =ItemSeperator [setCount];
		
		for (int i = 0; i < endIndx; i++) {
			
			TableItems [i].popUp (0, 1, popSpeed);
		}
		
		
		ShowNextItem (); 
	}
	void ShowNextItem () {
		isSkipped = false;
		if (curCount < endIndx) {
			TableItems [curCount].EnableDrag (true);
			HandArrow.arrowhandAnim (TableItems [curCount], Bowl, 1);
			askID = curCount;
			// Each character of skipObjects is parsed as one digit, so only item indices 0 to 9
			// can be marked. A marked item gets no bowl fade-in when it is dropped.
			for (int i = 0; i < skipObjects.Length ;i ++ ) {
				if (askID == int.Parse(skipObjects[i].ToString ())) {
					isSkipped = true;
				}
			}
			
			
		} else {
			checkLevelEnd ();
		}
		
	}
	public void BeginDragItems (GameObject obj)
	{
		HandArrow.HideHand(); 
		curDragID = int.Parse (obj.name);
		if (DragItems [curDragID] != null) {
			curObj = DragItems [curDragID];
			curObj.SetActive (true);
		} else {
			curObj = obj;
		}
		curObj.transform.SetAsLastSibling ();
		Pos = curObj.GetPosition ();
	}
	public void onDragItems () {
		curObj.getMousePosition ();
		
	}
	public void DropItems () {
		dist = curObj.getDistance (Bowl);
		print (askID.ToString () + "-" + curDragID);
		
		// A drop counts only within distance 3 of the bowl and only for the item currently asked
		// for. Either way, the dragged object then returns to where the drag began.
		if (dist < 3 && askID == curDragID) {
			curCount++;
			curObj.EnableDrag (false);
			curObj.SetActive (false);
			DoRequiredAnim (curDragID);
		}
		curObj.SetPosition (Pos);
	}
	void DoRequiredAnim (int n) {
		if (!isSkipped) {
			BowlItems [n].SetActive (true);
			
			BowlItems [n].FadeTo (0, 1, AnimTime [n]);
		}
		 
		
		if (BowlItemsAnim [n] != null) {
			BowlItemsAnim [n].SetActive (true);
		}
		// Both calls use the same delay, so the tool reset and the next prompt happen together
		// once the item's animation time has passed.
		Invoke ("resetTool", AnimTime [n]);
		Invoke ("ShowNextItem", AnimTime [n]);
		
		if (MixingToolID == n) {
			StartMixing();
		}
		
		if( levelName != "K2" || n !=1 )
		settingMngr.PlayParticleSnd (soundIds [n]);
	}
	void resetTool () {
		
		settingMngr.StopSounds ();
		BowlItems [curDragID].SetActive (true);
		TableItems [curDragID].SetActive (true);
		if (BowlItemSprs.Length>0 && BowlItemSprs [curDragID] != null)
			TableItems [curDragID].SetSprite (BowlItemSprs [curDragID], 100, true);
		
		if (BowlItemsAnim [curDragID] != null)
			BowlItemsAnim [curDragID].SetActive (false);
	}
	/// <summary>
	/// setCount advances first. The first loop then shrinks the finished set, which spans endIndx
	/// minus ItemSeperator[setCount-1] up to endIndx, and the second loop shows the next set. With
	/// separators {3, 2}: items 0 to 2 shrink, items 3 and 4 appear, and endIndx goes from 3 to 5.
	/// </summary>
	void checkLevelEnd () { 
		setCount++;
		if (setCount < ItemSeperator.Length) {
			
			if(isCustomMode && CustomEvent[setCount-1].GetPersistentEventCount()>0) 
			CustomEvent[setCount-1].Invoke();
			print((endIndx-ItemSeperator[setCount-1]) + " / " + (ItemSeperator[setCount-1] +(endIndx-ItemSeperator[setCount-1])));
			for (int j = endIndx-ItemSeperator[setCount-1] ; j < ItemSeperator[setCount-1] +(endIndx-ItemSeperator[setCount-1]) ; j++ ){
				TableItems[j].popUp(1,0,popSpeed);
			}
			
			for (int i = endIndx; i < endIndx + ItemSeperator [setCount]; i ++) {
				if(isCustomMode) {
					TableItems[i].SetActive(false);
				if(CustomEvent[setCount-1].GetPersistentEventCount()<=0)
					TableItems[i].popUp (0, 1, popSpeed);
				}
					if(!isCustomMode)
				TableItems[i].popUp (0, 1, popSpeed);
			}
			if (!isCustomMode) {
				startIndx = endIndx;
				endIndx += ItemSeperator [setCount];
				ShowNextItem ();
				return;
			} else {
				if(CustomEvent[setCount-1].GetPersistentEventCount()<=0){
					startIndx = endIndx;
					endIndx += ItemSeperator [setCount];
					ShowNextItem ();
					return;
				}
			}
			
		} 
		// Reached when all sets are done, or in custom mode when the finished set's event has
		// listeners. In that second case nothing further happens here, and ProceedOncustomEvent
		// must continue the level.
		if( setCount < ItemSeperator.Length && isCustomMode ) {
			
		} else {
			for (int i = startIndx; i < endIndx; i ++)
				TableItems[i].popUp(1,0,popSpeed);
			OnComplete.Invoke();
		}
		
		 
	}
	/// <summary>
	/// For custom mode, this does what checkLevelEnd does directly otherwise: it shows the next
	/// set, extends endIndx and prompts that set's first item. It depends on setCount having
	/// already been advanced there.
	/// </summary>
	public void ProceedOncustomEvent () {
			
				for (int i = endIndx; i < endIndx + ItemSeperator [setCount]; i ++) {
					TableItems[i].popUp (0, 1, popSpeed);
				}
				startIndx = endIndx;
				endIndx += ItemSeperator [setCount];
				ShowNextItem ();
	}
	public void hideObjAndShowPanel () {
		Panel.SetActive (true); 
	}
		void StartMixing () {
		// Every bowl item with an index below MixingToolID fades out over 3 s while the mix part
		// is shown.
		for (int i = 0; i < MixingToolID; i++) {
			
				BowlItems [i].FadeTo (1, 0, 3);
			
		}
		MixPart.SetActive (true);
	}
	public void DishCooked () {
		print ("Dish Cooked");
	}
	public void ShowFinalGroup () {
		doneBtn.SetActive (false);
		groups.Active (false);
		groups [1].SetActive (true);
		groups [1].SetScale (.5f);
		groups [1].scaleTo (1, 1, 1, 2, gameObject, "LevelEnd");
	}
	public void ShowDoneBtn () {
		doneBtn.SetActive (true);
		settingMngr.RevealSnd ();
	}
	void PlayReveal (GameObject obj) {
		settingMngr.RevealSnd ();
		rewP.gameObject.SetPosition (obj);
		rewP.Play ();
	}
	public void LevelEnd () {
		if(AD != null) {
			AD.SetActive(true);
		}
		if (moreBtn != null) {
			moreBtn.SetActive (true);
		}
		nextBtn.SetActive (true);
		settingMngr.LevelFinishSnd ();
	} 
}
