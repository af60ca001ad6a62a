/*
 * Opens the more-games screen on click by calling Show on the MoreGamesManager found by name at
 * start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoreButtonClick : EventTrigger {
	MoreGamesManager moreManager;
	void Start () {
		if (GameObject.Find ("MoreGamesManager")!=null) {
			moreManager= GameObject.Find ("MoreGamesManager").GetComponent<MoreGamesManager> ();
		}
	}
	public override void OnPointerClick(PointerEventData data){ 
		if (moreManager != null) {
			moreManager.Show ();
		}
	}
}
