using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class PotatoMachine : MonoBehaviour {

 public GameObject arrow,hand,loader,bar,nextBtn, doneBtn,moreBtn, hAd;
    public GameObject runObj,machinePotatoP,machineHand, machineHandEnd, machine,animMachine,past;
    public GameObject[] potatos, machinepotatos;
    int curId, count;
    float dist;

    Vector3 startPos;
    Sprite curSpr;
    GameObject curObj;
    SettingsManager settingMngr;
    // Use this for initialization
    void Start () {

		hAd = GameObject.Find("housead300x250");

		if (hAd != null) {
			hAd.HAdHideAndSetDefaultPos ();
		}

        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        // The first hint assumes potatos has at least one entry.
        hand.arrowhandAnim(potatos[0],  machinePotatoP, 1);
        }

    // Update is called once per frame
    void Update () {
        
		}
    
    public void BeginDragRunObj(GameObject obj)
    {
        hand.HideHand();
        curObj = obj;
        curObj.setAlpha(0);
        curSpr = obj.GetSprite();
        if(curObj.NameCheck())
        curId = int.Parse(obj.name);
        startPos = obj.transform.position;
        runObj.SetRotation(obj);
        runObj.SetScale(obj);
        runObj.SetSprite(curSpr);
        runObj.SetActive(true);

    }
    /// <summary>
    /// Unlike BeginDragRunObj, the object itself moves, and startPos is kept so a missed drop can
    /// return it.
    /// </summary>
    public void BeginDragObj(GameObject obj)
    {
        hand.HideHand();
        curObj = obj;
        startPos = obj.transform.position;
    }
    public void DragObj()
    {
            curObj.getMousePosition();
    }

    public void EndDragObjMachine()
    {

        dist = curObj.getDistance(animMachine);
        if (dist < 4)
        {

            curObj.SetActive(false);
           animMachine.SetActive(true);
            // Runs a value from 0 to 1 over 4 units. It names FillUpdate, which sets past's alpha
            // to each value it receives, and LevelFinished1, which shows the end buttons.
            past.ValueUpdate(0, 1, 4, this.gameObject, "FillUpdate", "LevelFinished1");
            
        }
        else
        {
            curObj.SetPosition(startPos);
        }
    }
    void FillUpdate(float val)
    {
        past.setAlpha(val);
     }
    public void DragRunObj()
    {
        runObj.getMousePosition();
    }
    public void EndDragPotato()
    {

        dist = runObj.getDistance(machinePotatoP);
        if (dist < 4)
        {
            // count picks the next machine slot, so machinepotatos needs at least as many entries
            // as potatos.
            machinepotatos[count].SetActive(true);
            curObj.SetActive(false);
            count++;
            if (count >= potatos.Length)
            {
                // count is reset to 0 after the last potato, and machineHand is shown with a hint
                // toward machineHandEnd.
                count = 0;
                machineHand.SetActive(true);
                machineHand.popUp(0, 1, 1);
                hand.arrowhandAnim(machineHand, machineHandEnd, 1);
            }
        }
        else
        {
            curObj.SetSprite(curSpr);
        }
        curObj.setAlpha(1);
        runObj.SetActive(false);

    }
    public void EndDragHand()
    {

        dist = runObj.getDistance(machineHandEnd);
        if (dist < 4)
        {
            curObj.SetActive(false);
            machineHandEnd.SetActive(true);
            machine.EnableDrag(true);
            // A successful hand drop unlocks dragging the machine and hints it toward animMachine.
            hand.arrowhandAnim(machine, animMachine, 1);

        }
        else
        {
            curObj.SetSprite(curSpr);
        }
        curObj.setAlpha(1);
        runObj.SetActive(false);

    }

    public void EndDragMachine()
    {

        dist = runObj.getDistance(animMachine);
        if (dist < 4)
        {
            curObj.SetActive(false);
            animMachine.SetActive(true);
        }

        else
        {
            curObj.SetSprite(curSpr);
        }
        curObj.setAlpha(1);
        runObj.SetActive(false);
    }
    public void LevelFinished1()
    {
        // The running machine animation is hidden before the next and more buttons and the house
        // ad appear.
        animMachine.SetActive(false);
        nextBtn.SetActive(true);
        settingMngr.LevelFinishSnd();
		if (hAd != null) {
			hAd.SetActive(true);
		}
		moreBtn.SetActive(true);
    }
}
