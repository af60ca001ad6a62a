/*
 * Runs the fever scene as a fixed chain of drag steps: meter onto animMeter, spanch onto redHead,
 * tablet three times onto animMeter, then drop into each eye, after which oilment appears. Each
 * drag moves a shared runObj copy while the real item is hidden or faded, and each EndDrag handler
 * measures runObj's distance to its target. A hit starts a timed value change whose completion
 * method is named as a string, and that method enables the next step, so renaming those methods
 * breaks the chain. curObj and dropCount carry state from one step to the next.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Fever : MonoBehaviour
{
    public GameObject 
		arrow,
		hand, 
        nextBtn,
        moreBtn ,
        hAd , 
        runObj,
        doneBtn,
        meter,
        animMeter,
        drop,
        animDrop,
        meaterLoader,
        meaterBar,
        spanch,
        tablet,
        oilment,
        redHead;
    public ParticleSystem rewP;
    public Sprite tabletSpr;
    public GameObject[] eyeReds;

    /// <summary>
    /// dropCount counts tablet doses first and eye drops after; TabletCheck resets it to 0 between
    /// the two phases so the eye count starts fresh.
    /// </summary>
    int
        curId,
        count,
        dropCount,
        curEyeRedId;
    /// <summary>
    /// One flag per eye stops a second drop on the same eye; it holds two entries, so eyeReds must
    /// not hold more than two or EndDragDrops indexes past it.
    /// </summary>
    bool[] isEyeDroped = new bool[2];
    float dist;

    Vector3 startPos;
    Sprite curSpr;
    GameObject curObj;
    SettingsManager settingsMngr;

    // Use this for initialization
    void Start ()
    {
        hAd = GameObject.Find("housead300x250");
        if (hAd != null)
        {
            hAd.HAdHideAndSetDefaultPos();
        }
        // The scene needs an object named SettingPanel with a SettingsManager, since every sound
        // call goes through it.
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        EnableMeter();
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    //----------Tablet------------
    public void EnableTablet()
    {
        spanch.SetActive(false);
        tablet.popUp(0,1,1);
        hand.arrowhandAnim(tablet, animMeter, 1);
    }

    public void EnableMeter()
    {
        meter.popUp(0,1,1);
        hand.arrowhandAnim(meter, animMeter, 1);       
    }

    void EnableSpanch()
    {
        animMeter.SetActive(false);
        spanch.popUp(0,1,1);
        hand.arrowhandAnim(spanch, redHead, 1);
    }

    void EnableDrop()
    {
        drop.popUp(0,1,1);
        hand.arrowhandAnim(drop, eyeReds[0], 1);
    }
    //--------------------

	public void BeginDragRunObj(GameObject obj)
	{        
		hand.HideHand();
		curObj = obj;  
        curSpr = obj.GetSprite();
		// An item whose name passes NameCheck gets that name parsed as its id; any other gets 99,
		// which matches no branch below.
		if (curObj.NameCheck())
			curId = int.Parse(obj.name);
		else
			curId = 99;
		startPos = obj.transform.position;
		runObj.SetRotation(obj);
		runObj.SetScale(obj);

        // For id 0, runObj shows tabletSpr and the original stays fully visible; any other item is
        // hidden (alpha 0) so only the dragged copy shows.
        if (curId == 0)
        {
            curSpr = tabletSpr;
            curObj.setAlpha(1);
        }
        else        
            curObj.setAlpha(0);
        runObj.SetSprite(curSpr);
		runObj.SetActive (true);       
	}

	public void DragRunObj()
    {
        runObj.getMousePosition();
	}

    public void EndDragMeter()
    {
        dist = runObj.getDistance(animMeter);

        // The drop radius is 2 world units; on a miss the item just becomes visible again where it
        // was.
        if (dist < 2f)
        {
            curObj.SetActive(false);
            animMeter.SetActive(true);
            meaterLoader.SetActive(true);
            // Fills the bar from 0 to 0.9 over 4 through FillUpdate1 and names EnableSpanch as the
            // next step.
            meaterBar.ValueUpdate(0, 0.9f, 4, gameObject, "FillUpdate1", "EnableSpanch");
        }
        else
        {
            curObj.setAlpha(1);          
        }

        runObj.SetActive(false);
    }

    public void EndDragSpanch()
    {
        dist = runObj.getDistance(redHead);

        if (dist < 2)
        {
            curObj.setAlpha(1);
            curObj.SetActive(true);                 
            curObj.EnableDrag(false);
            curObj.SetPosition(redHead);
            meaterLoader.SetActive(true);
            // Fades redHead from alpha 1 to 0 through FillUpdate2 while the bar goes from 1 to
            // 0.75, and EnableTablet follows.
            redHead.ValueUpdate(1, 0, 5, gameObject, "FillUpdate2");
            meaterBar.ValueUpdate(1, 0.75f, 5, gameObject, "FillUpdate1","EnableTablet");
        }
        else
        {
            curObj.setAlpha(1);
        }

        runObj.SetActive(false);
    }

	private void FillUpdate1(float val)
	{
		meaterBar.FillValue(val);
	}


    public void EndDragTablet()
    {
        dist = runObj.getDistance(animMeter);

        if (dist < 2f)
        {            
            curObj.EnableDrag(false);
            PlayReveal(animMeter);
            // Each dose lowers the bar by a quarter: dose 0 goes from 0.75 to 0.5, dose 1 to 0.25,
            // dose 2 to 0, and TabletCheck then counts it.
            if (dropCount == 0)
            {
                meaterBar.ValueUpdate(0.75f, 0.5f, 3, gameObject, "FillUpdate1", "TabletCheck");
            }
            else if (dropCount == 1)
            {
                meaterBar.ValueUpdate(0.5f, 0.25f, 3, gameObject, "FillUpdate1", "TabletCheck");
            }
            else if (dropCount == 2)
            {
                meaterBar.ValueUpdate(0.25f, 0f, 3, gameObject, "FillUpdate1", "TabletCheck");
            }           
        }
        else
        {
            curObj.setAlpha(1);
        }
        runObj.SetActive(false);
    }

    void TabletCheck()
    {
        dropCount++;

        // After the third dose dropCount is 3, so the tablet phase ends; before that the tablet is
        // made draggable again and the hand points at animMeter.
        if (dropCount >= 3)
        {
            dropCount = 0;
            meaterLoader.SetActive(false);
            curObj.SetActive(false);
            EnableDrop();
        }
        else
        {
            hand.arrowhandAnim(tablet, animMeter, 1);
            curObj.EnableDrag(true);
            curObj.setAlpha(1);
        }
    }
    //------------------------

    public void EndDragDrops()
    {
        bool result = false;

        for (int i = 0; i < eyeReds.Length; i++)
        {
            dist = runObj.getDistance(eyeReds[i]);

            // Eye drops need a tighter radius of 1, and a treated eye is skipped so the other one
            // can match; break stops at the first hit.
            if (dist < 1f && !isEyeDroped[i])
            {
                result = true;
                curObj.SetActive(false);
                dropCount++;
                isEyeDroped[i] = true;               
                settingsMngr.DropSnd();
                curEyeRedId = i;
                animDrop.SetPositionAndVisible(eyeReds[i]);
                // curEyeRedId tells FillUpdate which eye to fade from alpha 1 to 0 over 2, and
                // DropCheck runs afterwards.
                eyeReds[i].ValueUpdate(1, 0, 2, gameObject, "FillUpdate", "DropCheck");               
                break;
            }
        }

        if (!result)
        {
            curObj.SetSprite(curSpr);
        }
        curObj.setAlpha(1);
        runObj.SetActive(false);
    }

    void FillUpdate(float val)
    {
        eyeReds[curEyeRedId].setAlpha(val);
    }

    void FillUpdate2(float val)
    {
        redHead.setAlpha(val);
    }

    void DropCheck()
    {
        // With two eyes, two hits end the phase; otherwise the hand points at the eye not just
        // treated and the dropper is shown again.
        if (dropCount >= eyeReds.Length)
        {
            dropCount = 0;
            oilment.SetActive(true);
        }
        else
        {
            if (curEyeRedId == 0)
            {
                hand.arrowhandAnim(drop, eyeReds[1], 1);
            }
            else
            {
                hand.arrowhandAnim(drop, eyeReds[0], 1);
            }
            curObj.SetActive(true);
        }
        animDrop.SetActive(false);
    }

    void PlayReveal(GameObject obj)
    {
        settingsMngr.RevealSnd();
        rewP.gameObject.SetPosition(obj);
        rewP.Play();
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
}
