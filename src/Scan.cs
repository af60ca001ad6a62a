/*
 * Runs the X-ray scene as a timed chain: the button shows the board, three seconds later animObjs
 * animate, and three seconds after that they stop and xraySetup appears. FromDone calls
 * CatBehaviour's GetAwayFromRoom, plays BoardAnimR on the board's first child and hides the done
 * button and the setup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Scan : MonoBehaviour {

    public GameObject 
		arrow,hand, 
        nextBtn,
        moreBtn ,
        hAd , 
        runObj,
        doneBtn,
        btn,
        board,
        xraySetup;     
	public GameObject[] 
		animObjs;	


    SettingsManager settingsMngr;

    void Start ()
    {
        hAd = GameObject.Find("housead300x250");
        if (hAd != null)
        {
            hAd.HAdHideAndSetDefaultPos();
        }
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
		
	public void EnableBtn()
	{
		arrow.SetPositionAndVisible (btn);
	}

	public void ShowBoard()
	{
		arrow.SetActive (false);
		board.SetActive (true);
        settingsMngr.BtnClickSnd();
        // Invoke finds StartAnim by name, and StartAnim finds ShowXraySetup the same way, so both
        // must keep these exact names.
        Invoke("StartAnim", 3);
	}

	public void showDoneBtn()
	{
		doneBtn.SetActive (true);
	}

    public void LevelFinished1()
    {
        nextBtn.SetActive(true);
        settingsMngr.LevelFinishSnd();
        if (hAd != null)
        {
            hAd.SetActive(true);
        }
        moreBtn.SetActive(true);
    }

	public void StartAnim()
	{		
		animObjs.EnableAnimation (true);
		Invoke ("ShowXraySetup", 3);
	}


	public void ShowXraySetup()
	{
		animObjs.EnableAnimation (false);
		xraySetup.SetActive (true);
	}

	public void FromDone()
	{
		CatBehaviour.Instance.GetAwayFromRoom ();
		board.transform.GetChild(0).gameObject.Play("BoardAnimR",true);
		doneBtn.SetActive (false);
		xraySetup.SetActive (false);
	}

}
