/*
 * Locks some dress-up items behind reward buttons. An item in RewardObjBtns is locked when its
 * name parses to an id in rewardIds and that id's saved check is 0; it then gets a pooled reward
 * button on top, and its drag is turned off. RewardSetup loads the checks from PlayerPrefs under
 * rewardName plus the index, and RewardCheck builds the overlays from them. Unlocking by video ad
 * or by coins ends in RewardUnlock, which saves the check as 1, plays a particle effect and sends
 * the button back to rewardBtnsParent.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardDressup : MonoBehaviour {

	SettingsManager settingsMngr;
	int rewardBtnCount=0;
	public int[] rewardIds;
	public int[] rewardChecks;
	public string rewardName;
	public GameObject[] rewardBtns;
	public GameObject[] adPopups;
	public GameObject[] RewardObjBtns;
	public GameObject curRewardBtn;
	public GameObject rewardBtnsParent;
	bool isVideoAdAvailable ;
	public ParticleSystem[] particles; 
	public bool rewardOnStart = true;
	public bool isTesting=false;
	public bool resetAll = false;
	public bool alignWithObj = false;
	public Rect BtnOffset = new Rect();

	public int[] coinPrice;

	// Use this for initialization
	void Start () {

		BtnOffset.x = 0.6f;
		BtnOffset.y = -0.4f;
		settingsMngr = GameObject.Find ("SettingPanel").GetComponent<SettingsManager> ();

		// Saved checks are only loaded while GAME_UNLOCK is 0 or unset; otherwise rewardChecks
		// keeps its Inspector values.
		if (rewardOnStart && (PlayerPrefs.GetInt ("GAME_UNLOCK",0)==0)) {
			RewardSetup ();
		} 
	}


	public void RewardCheck()
	{


		print ("Coin Check");
		// The first pass clears the previous layout: each pooled button is hidden, moved back
		// under rewardBtnsParent and unlinked, and every item becomes draggable again. Only the
		// first rewardBtns.Length items have a matching button to reset.
		for (int i = 0; i < RewardObjBtns.Length; i++) {

			ObjManager obj = RewardObjBtns [i].gameObject.GetComponent<ObjManager> ();

			if (i < rewardBtns.Length) {
				rewardBtns [i].SetActive (false);
				rewardBtns [i].transform.SetParent (rewardBtnsParent.transform);
				rewardBtns [i].GetComponent<ObjManager> ().myParts [0] = null;
			}
			obj.isDragable = true;
			obj.btn.EnableDrag (true);
		}

		rewardBtnCount = 0;

		for (int i = 0; i < RewardObjBtns.Length; i++) {

			ObjManager obj = RewardObjBtns [i].gameObject.GetComponent<ObjManager> ();

			for (int j = 0; j < rewardIds.Length; j++)
			{

				// Item names must be integer strings, because int.Parse throws on anything else.
				// The break ends the id search at the first matching id, whether that item is
				// locked or not.
				if (int.Parse (RewardObjBtns [i].name) == rewardIds [j]&&RewardObjBtns [i].activeSelf) {

					if (rewardChecks [j] == 0) {

						// Buttons are taken from the pool in order, and rewardBtnCount counts the
						// locked items placed so far; for example, the third locked item gets
						// rewardBtns[2].
						GameObject rwBtn = rewardBtns [rewardBtnCount];
						rwBtn.transform.SetParent (RewardObjBtns [i].transform.parent.transform);
						rwBtn.name = "Reward" + RewardObjBtns [i].name;
						rwBtn.GetComponent<ObjManager> ().myID = int.Parse (RewardObjBtns [i].name);
						rwBtn.GetComponent<ObjManager> ().myParts [0] = obj.btn;
						if (rwBtn.transform.childCount > 0) {
							rwBtn.transform.GetChild (0).GetComponent<Text> ().text = coinPrice [j].ToString ();
							rwBtn.GetComponent<ObjManager> ().rewardPrice = coinPrice [j];
						}
						rwBtn.SetActive (true);
						rwBtn.transform.SetAsLastSibling ();
						rwBtn.transform.position = obj.btn.transform.position;
						obj.btn.EnableDrag (false);
						obj.myParts [0] = rewardBtns [rewardBtnCount];
						if (alignWithObj) {

							Vector3 pos = rwBtn.GetPosition ();
							rwBtn.SetPosition (pos.x + BtnOffset.x, pos.y + BtnOffset.y, pos.z);
						}
						rewardBtnCount++;
					}
					break;
				}
			}

		}
	}

	public void VideoAdAvailable(string h)
	{
		isVideoAdAvailable = true;
		print ("Video Available");
	}
		
	public void RewardSetup()
	{

		rewardChecks = new int[rewardIds.Length];
	
		for (int i = 0; i < rewardChecks.Length; i++) {

			rewardChecks [i] = PlayerPrefs.GetInt (rewardName+i,0);

		}
	}

	public void ChooseCuRewardBtn(GameObject obj)
	{
		curRewardBtn = obj;
		TopPanelUI.Instance.UnlockDressupReardWithCoin (obj);
	}
		
	public void UnlockReward(GameObject obj)
	{
		
		curRewardBtn = obj;

		if (isTesting) {
			VideoAdComplete ();
		}


	}

	public void PlayVideoAds()
	{
		RewardAdsManager.Instance.OnVideoComplete = VideoAdComplete;
		RewardAdsManager.Instance.RewardVideoPlay ();
	}


	public void VideoAdComplete()
	{
		
		RewardUnlock (curRewardBtn);
	}


	public void CompleteFromCoin()
	{
		
		RewardUnlock (curRewardBtn);
	}

	public void RewardUnlock(GameObject rewdBtn)
	{
		// VideoAdComplete and CompleteFromCoin both pass curRewardBtn, so the hidden object is the
		// same as rewdBtn in those paths.
		curRewardBtn.SetActive (false);
		ObjManager rwd = rewdBtn.GetComponent<ObjManager> ();

		for (int i = 0; i < rewardIds.Length; i++) {

			if (rwd.myID == rewardIds[i]) {
				rewardChecks [i] = 1;
				PlayerPrefs.SetInt (rewardName+i, 1);
				print ( PlayerPrefs.GetInt (rewardName+i));
				break;
			}

		}



		particles [1].transform.position = rwd.myParts [0].transform.position;
		particles [1].gameObject.SetActive (false);
		particles [1].gameObject.SetActive (true);
		particles [1].Play ();


		rwd.btn.name = "Reward-1";
		rwd.btn.SetActive (false);
		rwd.btn.transform.SetParent (rewardBtnsParent.transform);
		rwd.myParts [0].EnableDrag (true);
		rwd.myParts [0].GetComponent<ObjManager> ().myParts [0] = null;
		rwd.myParts [0] = null;
		rwd.myID = -1;
		settingsMngr.RevealSnd ();
	}
}
