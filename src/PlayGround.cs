using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs one playground level, chosen by CommonManager.playLevelId, by turning on levels[levelId];
/// only level 2 shows the draggable cat. The seesaw slider scrubs that level's Animator. Dropping
/// the cat near the slide plays the cat and slide animations, then re-enables the cat and shows the
/// done button after 2 s. levelId must be a valid index into both levels and anims.
/// </summary>
public class PlayGround : MonoBehaviour {

    public GameObject cat;
    public GameObject animCat;
    public GameObject animSlide;
    public GameObject hand;
    public GameObject doneBtn;
    public GameObject hAd;

    public GameObject[] levels;
    public Animator[] anims;

    private int levelId;
    private GameObject curObj;
    private Vector3 startPos;
    private SettingsManager settingsMngr;

    // Use this for initialization
    void Start () {
        // The inspector value of hAd is always replaced by the scene lookup.
        hAd = GameObject.Find("housead300x250");
        if (hAd != null)
        {
            hAd.HAdHideAndSetDefaultPos();
        }

        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        levelId = CommonManager.playLevelId;

        levels[levelId].SetActive(true);
        if(levelId == 2)
        {
            EnableCat();
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SeesawControl(Slider sldr)
    {
        // Setting the speed to 0 freezes the Animator, so it holds the frame picked by the slider.
        // normalizedValue maps 0–1 onto the clip, so 0.5 shows the middle.
        anims[levelId].speed = 0;
        anims[levelId].Play("Anim", -1 , sldr.normalizedValue);

        ShowDoneBtn();
    }

    private void EnableCat()
    {
        animCat.SetActive(false);
        ExtensionMethods.arrowhandAnim(hand, cat, animSlide, 1);
        cat.SetActive(true);
    }

    public void BeginDrag(GameObject obj)
    {
        ExtensionMethods.HideHand(hand);
        curObj = obj;
        // The start position is kept so EndDragCat can return the object there.
        startPos = obj.transform.position;
    }

    public void OnDrag()
    {
        ExtensionMethods.getMousePosition(curObj);
    }

    public void EndDragCat()
    {
        float dis = ExtensionMethods.getDistance(curObj, animSlide);
        // A drop counts only within 3 world units of the slide. Closer drops hide the dragged
        // object until EnableCat turns the cat back on.
        if (dis < 3)
        {
            curObj.SetActive(false);
            animCat.Play("Anim", true);
            animSlide.Play("Anim", true);
            Invoke("EnableCat", 2);
            Invoke("ShowDoneBtn", 2 );
            settingsMngr.SlideSnd(); 
        }
        // This runs on every drop, hit or miss, so the dragged object always goes back to where
        // the drag began.
        curObj.transform.position = startPos;
    }

    public void ShowDoneBtn()
    {
        doneBtn.SetActive(true);
    }
}
