/*
 * Runs a frying level. The first stove press starts the dummy animations, shows fryObjs and
 * particles, and after 3 s points the arrow back at btn; the second press turns it off and shows
 * dragTool1. Once clicking is enabled, each MeatClick browns one item until the overall bar
 * reaches 1, which fires NextStep.
 */
using UnityEngine;
using UnityEngine.Events;
public class FryManager : MonoBehaviour
{
    public GameObject arrow,hand, nextBtn, doneBtn, moreBtn, hAd;
    public GameObject loadbar, bar, btn, dragTool1, fryP;
    public GameObject[] fryObjs, fryDummyObjs, arrows, rollObjs, rollDummyObjs;
    public Sprite[] btnsprs;
    public UnityEvent NextStep;

    bool isStoveOn;
    float scaleVal;
    float[] alphas;
    SettingsManager settingMngr;
    // Use this for initialization
    void Start ()
    {

		hAd = GameObject.Find("housead300x250");

		if (hAd != null) {
			hAd.HAdHideAndSetDefaultPos ();
		}

        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        // alphas is only created when arrows is non-empty, and MeatClick indexes it by n, so n
        // must be below arrows.Length.
        if(arrows.Length > 0)
        alphas = new float[arrows.Length];
    }

    public void EnableStove()
    {
        arrow.SetPositionAndVisible(btn, true);
     }
    public void EnableMeatClick()
    {
        fryObjs.EnableDrag(true);
        arrows.Active(true);
    }
    public void EnableRool()
    {
        rollObjs.EnableDrag(true);
    }
    public void MeatClick(int n)
    {

        arrows[n].SetActive(false);
        // Each click adds 0.05 and Mathf.Min caps it at 1, so 20 clicks take an item from 0 to
        // full while its dummy shrinks to scale 0.
        alphas[n] = Mathf.Min(1, alphas[n] + 0.05f);
        fryObjs[n].setAlpha(alphas[n]);
        fryDummyObjs[n].SetScale(1-alphas[n]);
        loadbar.SetActive(true);
        // For example, 3 fry objects with a total from getAlpha of 1.5 give a bar width of 0.5.
        scaleVal = fryObjs.getAlpha() / fryObjs.Length;
        bar.transform.localScale = new Vector3(scaleVal, 1, 1);
        if(scaleVal>=1)
        {
            loadbar.SetActive(false);
            fryObjs.EnableDrag(false);
            NextStep.Invoke();
        }
    }
    public void StoveControl()
    {
        if(!isStoveOn)
        {
			fryDummyObjs.EnableAnimation (true);
            fryObjs.Active(true);
            fryP.SetActive(true);
            settingMngr.PlayParticleSnd(4);
            // Calls EnableStove by name after 3 s, so the arrow returns to btn for the off press.
            Invoke("EnableStove", 3f);
            if (btnsprs.Length > 0)
                btn.SetSprite(btnsprs[1]);
        }
        else
        {
            fryP.SetActive(false);
            settingMngr.StopSounds();

            EnableDragTool1();
            
            if (btnsprs.Length > 0)
                btn.SetSprite(btnsprs[0]);
           
        }
        isStoveOn = !isStoveOn;      
        arrow.SetActive(false);
        btn.EnableDrag(false);
        settingMngr.BtnClickSnd();
    }
    public void EnableDragTool1()
    {       
        dragTool1.SetActive(true);
    }

    public void ShowDoneBtn()
    {
        doneBtn.SetActive(true);
    }

    public void DishCooked()
    {
        print("Dish Cooked");
    }
    public void LevelFinished1()
    {
        nextBtn.SetActive(true);
        settingMngr.LevelFinishSnd();
		if (hAd != null) {
			hAd.SetActive (true);
		}
		moreBtn.SetActive(true);

    }
}
