/*
 * Runs one scene of a step-by-step kitchen or hand-wash level. Start hides the house-ad object,
 * caches the SettingsManager and, for "HandWash", points the arrow at the button at once. The drag
 * handlers share curObj, curSpr, curId and startPos, so each EndDrag or Drag call depends on a
 * Begin call having run first. StoveControl, TaControl and MixerControl flip isStoveOn on every
 * press; turning it off fires a Steps event. While isStoveOn and ishandWash[count] are both set,
 * Update and DragHand move drop alphas near tapPoint and drive the progress bar until
 * ProgressEndCheck ends that phase.
 */
using UnityEngine;
using UnityEngine.Events;
public class DragControl : MonoBehaviour
{
    /// <summary>
    /// hAd is replaced in Start by a scene lookup, so any value assigned in the inspector is
    /// overwritten.
    /// </summary>
    public GameObject arrow, hand, loader, bar, nextBtn, doneBtn, moreBtn, hAd;
    public GameObject runObj, dragObj, targetObj, btn, fryP, mixerP, plate, tapPoint;
    public string levelName;
    public GameObject[] mixerItems,groups, dust, white, drop;
    public Sprite[] btnsprs;
	/// <summary>
	/// StoveControl and TaControl index these by count, while MixerControl always invokes Steps[0].
	/// </summary>
	public UnityEvent[] Steps;
    /// <summary>
    /// curId comes from the dragged object's name. count is the current phase index and also
    /// indexes ishandWash, which has only two entries.
    /// </summary>
    int curId, count;
    bool[] ishandWash = new bool[2];
    /// <summary>
    /// leftL and rightL are the x bounds set by BeginDragHand. scaleVal is the progress value that
    /// ProgressEndCheck compares with 0.98.
    /// </summary>
    float dist, posY,rightL, leftL, scaleVal;
    bool isStoveOn;
    string curName;
    Vector3 startPos;
    Sprite curSpr;
    GameObject curObj;
    SettingsManager settingMngr;

    // Use this for initialization
    void Start()
    {

		hAd = GameObject.Find("housead300x250");

		if (hAd != null) {
			hAd.HAdHideAndSetDefaultPos ();
		}

        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        // The resting height is stored so the bobbing in Update swings around it instead of
        // drifting.
        if (mixerP != null)
            posY = mixerP.GetPosition().y;
        if (levelName == "HandWash")
            EnableStove();
    }

    // Update is called once per frame
    void Update()
    {
        if (isStoveOn)
        {
            if (mixerP != null)
                mixerP.SetPosition(mixerP.GetPosition().x, posY + 0.07f * Mathf.Sin(150 * Time.time), mixerP.GetPosition().z);
            // Phase 0 fills drops by raising their alpha; phase 1 cleans by lowering drop, white
            // and dust. Each frame in range changes one drop by 0.01, so about 100 frames take it
            // from 0 to 1.
            if (isStoveOn && ishandWash[count])
            {
                if (count == 0)
                {
                    if (drop[curId].getAlpha() < 1f)
                    {
                        dist = tapPoint.getDistance(drop[curId]);
                        if (dist < 2)
                        {
                            drop[curId].setAlpha(drop[curId].getAlpha() + 0.01f);
                            // Progress is the value drop.getAlpha() gives for the whole array
                            // divided by the drop count: for example, a value of 2 with 4 drops
                            // gives a bar width of 0.5.
                            scaleVal = drop.getAlpha() / drop.Length;
                            bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                        }
                        // This runs every frame while the drop is below full, even when tapPoint
                        // is out of range.
                        ProgressEndCheck();
                    }

                }
                else if (count == 1)
                {
                    if (drop[curId].getAlpha() > 0)
                    {
                        dist = tapPoint.getDistance(drop[curId]);
                        if (dist < 2)
                        {
                            drop[curId].setAlpha(drop[curId].getAlpha() - 0.01f);
                            // white and dust take the drop's already lowered alpha minus 0.01, so
                            // they trail just below it.
                            white[curId].setAlpha(drop[curId].getAlpha() - 0.01f);
                            dust[curId].setAlpha(drop[curId].getAlpha() - 0.01f);
                            scaleVal = drop.getAlpha() / drop.Length;
                            // The ratio is inverted so the bar grows as the drops fade: a value of
                            // 1 with 4 drops gives 0.25, so the bar is 0.75.
                            scaleVal = 1 - scaleVal;
                            bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                        }
                        ProgressEndCheck();
                    }
                }
            }
        }
    }

    public void ShowFinalGroup()
    {
        // Hides every group, then grows group 1 from half size to full over 2 units. The call
        // passes this object and "LevelFinished1", the method that shows the finishing buttons.
        groups.Active(false);
        groups[1].SetActive(true);
        groups[1].SetScale(0.5f);
        groups[1].scaleTo(1, 1, 1, 2,this.gameObject,"LevelFinished1");
    }
    public void EnableDragObj()
    {
        dragObj.popUp(0, 1, 1);
        dragObj.EnableDrag(true);
        dragObj.arrowhandAnim(hand, dragObj, targetObj, 1);
        if (plate != null)
            plate.popUp(0, 1, 1);
    }
    /// <summary>
    /// runObj stands in for the dragged object: it copies the sprite, rotation and scale, and the
    /// original is hidden. For "Plate" the sprite is not copied and the original stays visible.
    /// curId is only updated when NameCheck passes; otherwise it keeps its previous value.
    /// </summary>
    public void BeginDragRunObj(GameObject obj)
    {
        hand.HideHand();
        curObj = obj;
        curSpr = obj.GetSprite();
        if (curObj.NameCheck())
            curId = int.Parse(obj.name);
        curName = curObj.name;
        if (curName == "Plate")
        {
        }
        else
        {
            runObj.SetSprite(curSpr);
            curObj.setAlpha(0);
        }
        startPos = obj.transform.position;
        runObj.SetRotation(obj);
        runObj.SetScale(obj);
        runObj.SetActive(true);

    }
    /// <summary>
    /// Hand 0 may move between x 0 and 3, and hand 1 between x −3 and −1. Any other id keeps the
    /// previous bounds.
    /// </summary>
    public void BeginDragHand(GameObject obj)
    {
        hand.HideHand();
        curObj = obj;
        startPos = obj.transform.position;
        if (curObj.NameCheck())
            curId = int.Parse(obj.name);
        if (curId == 0)
        {
            rightL = 3;
            leftL = 0;
        }
        else if (curId == 1)
        {
            rightL = -1;
            leftL = -3;
        }
    }
    /// <summary>
    /// Moves the hand only while it is already inside x (leftL, rightL) and y (−5, −1.5). After
    /// following the pointer, it is clamped 0.1 inside any edge it crossed, so the next call passes
    /// these checks again.
    /// </summary>
    public void DragHand()
    {
        if (curObj.transform.position.x > leftL)
        { if (curObj.transform.position.x < rightL)
            { if (curObj.transform.position.y > -5)
                { if (curObj.transform.position.y < -1.5)
                    {
                        curObj.getMousePosition();
                        if (curObj.transform.position.x >= rightL)
                            curObj.transform.position = new Vector3(rightL - 0.1f,
                            curObj.transform.position.y, curObj.transform.position.z);
                        if (curObj.transform.position.x <= leftL)
                            curObj.transform.position = new Vector3(leftL + 0.1f,
                            curObj.transform.position.y, curObj.transform.position.z);
                        if (curObj.transform.position.y >= -1.5f)
                        {
                            curObj.transform.position = new Vector3(
                            curObj.transform.position.x, -1.6f,
                            curObj.transform.position.z);
                        }
                        if (curObj.transform.position.y <= -5)
                            curObj.transform.position = new Vector3(curObj.transform.position.x,
                            -4.9f, curObj.transform.position.z);


                        // Uses the same progress rules as Update, but with a reach of 4 units
                        // instead of 2.
                        if (isStoveOn )
                        {
                            if (count == 0)
                            {
                                if (drop[curId].getAlpha() < 1f)
                                {
                                    dist = tapPoint.getDistance(drop[curId]);
                                    if (dist < 4)
                                    {
                                        drop[curId].setAlpha(drop[curId].getAlpha() + 0.01f);
                                        scaleVal = drop.getAlpha() / drop.Length;
                                        bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                                    }
                                    ProgressEndCheck();
                                }

                            }
                            else if (count == 1)
                            {
                                if (drop[curId].getAlpha() > 0)
                                {
                                    dist = tapPoint.getDistance(drop[curId]);
                                    if (dist < 4)
                                    {
                                        drop[curId].setAlpha(drop[curId].getAlpha() - 0.01f);
                                        white[curId].setAlpha(drop[curId].getAlpha() - 0.01f);
                                        dust[curId].setAlpha(drop[curId].getAlpha() - 0.01f);
                                        scaleVal = drop.getAlpha() / drop.Length;
                                        scaleVal = 1 - scaleVal;
                                        bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                                    }
                                    ProgressEndCheck();
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ends the current phase: clearing ishandWash[count] stops Update and DragHand from changing
    /// alphas. It hides the loader, shrinks the bar to 0.01 and points the arrow at btn, so the
    /// next press turns it off and fires Steps[count].
    /// </summary>
    void ProgressEndCheck()
    {
        if (scaleVal >= 0.98f)
        {
            ishandWash[count] = false;
            loader.SetActive(false);
            bar.transform.localScale = new Vector3(0.01f, 1, 1);
            EnableStove();
            print("Clean end");
        }

    }

    public void EndDragHand()
    {
        print(curObj.transform.position);
    }
    public void DragRunObj()
    {
        runObj.getMousePosition();
    }
    /// <summary>
    /// A drop counts when runObj is within 4 units of targetObj: the original is hidden and
    /// targetObj is shown. Otherwise the saved sprite is restored. Either way the original returns
    /// to full alpha and runObj is hidden.
    /// </summary>
    public void EndDragPlate()
    {

        dist = runObj.getDistance(targetObj);
        if (dist < 4)
        {
            curObj.SetActive(false);
            targetObj.SetActive(true);
            settingMngr.DropSnd();
        }
        else
            curObj.SetSprite(curSpr);

        curObj.setAlpha(1);
        runObj.SetActive(false);
    }
    /// <summary>
    /// Same drop rule as EndDragPlate, but a hit also points the arrow back at the button.
    /// </summary>
    public void EndDragCap()
    {

        dist = runObj.getDistance(targetObj);
        if (dist < 4)
        {
            curObj.SetActive(false);
            targetObj.SetActive(true);
            settingMngr.DropSnd();
            EnableStove();
        }
        else
            curObj.SetSprite(curSpr);

        curObj.setAlpha(1);
        runObj.SetActive(false);
    }
    /// <summary>
    /// Same drop rule, but a hit shows the done button.
    /// </summary>
    public void EndDragDish()
    {

        dist = runObj.getDistance(targetObj);
        if (dist < 4)
        {
            curObj.SetActive(false);
            targetObj.SetActive(true);
            settingMngr.DropSnd();
            ShowDoneBtn();
        }
        else
            curObj.SetSprite(curSpr);

        curObj.setAlpha(1);
        runObj.SetActive(false);
    }
    /// <summary>
    /// Also called by name 5 s after StoveControl or MixerControl turns on, so the arrow reappears
    /// when the timed bar ends.
    /// </summary>
    public void EnableStove()
    {
        if (loader != null)
            loader.SetActive(false);
        arrow.SetPositionAndVisible(btn, true);


    }
    /// <summary>
    /// The first press turns on: particles, the "on" sprite btnsprs[1], a 5 s bar tween, mixer
    /// fades, and EnableStove after 5 s. The second press turns off, fires Steps[count] and
    /// advances count. Every press hides the arrow and disables dragging on btn.
    /// </summary>
    public void StoveControl()
    {
        if (!isStoveOn)
        {
            fryP.SetActive(true);
            Invoke("EnableStove", 5f);
            if (btnsprs.Length > 0)
                btn.SetSprite(btnsprs[1]);
            settingMngr.PlayParticleSnd(4);
            loader.SetActive(true);
            bar.SetScale(0, 1, 1);
            bar.scaleTo(1, 1, 1, 5);
            if (mixerItems.Length > 0)
            {
                // When mixerItems is non-empty, it needs at least three entries: two fade out and
                // the third fades in.
                mixerItems[0].FadeTo(1, 0, 5);
                mixerItems[1].FadeTo(1, 0, 5);
                mixerItems[2].SetActive(true);
                mixerItems[2].FadeTo( 0, 1, 5);
            }
        }
        else
        {
            fryP.SetActive(false);
            settingMngr.StopSounds();
			//Done step
			Steps[count].Invoke();

            count++;
            if (btnsprs.Length > 0)
                btn.SetSprite(btnsprs[0]);
            
        }
        isStoveOn = !isStoveOn;
        arrow.SetActive(false);
        btn.EnableDrag(false);
        settingMngr.BtnClickSnd();
    }

	/// <summary>
	/// Unlike StoveControl, the bar is not tweened here. Setting ishandWash[count] lets Update and
	/// DragHand fill it, and ProgressEndCheck later returns the arrow.
	/// </summary>
	public void TaControl()
    {
        if (!isStoveOn)
        {
            fryP.SetActive(true);
            if (btnsprs.Length > 0)
                btn.SetSprite(btnsprs[1]);
            settingMngr.PlayParticleSnd(1);
            ishandWash[count] = true;
            loader.SetActive(true);
            bar.SetScale(0, 1, 1);
        }
        else
        {
            fryP.SetActive(false);
            settingMngr.StopSounds();

			Steps[count].Invoke();
            count++;
            if (btnsprs.Length > 0)
                btn.SetSprite(btnsprs[0]);
        }
        isStoveOn = !isStoveOn;
        arrow.SetActive(false);
        btn.EnableDrag(false);
        settingMngr.BtnClickSnd();
    }
    /// <summary>
    /// Needs at least nine mixerItems: eight fade out and the ninth fades in. Turning off does not
    /// advance count, so each off press invokes Steps[0].
    /// </summary>
    public void MixerControl()
    {
        if (!isStoveOn)
        {
            settingMngr.PlayParticleSnd(2);
            Invoke("EnableStove", 5f);
            if (btnsprs.Length > 0)
                btn.SetSprite(btnsprs[1]);
            mixerItems[0].FadeTo(1, 0, 5);
            mixerItems[1].FadeTo(1, 0, 5);
            mixerItems[2].FadeTo(1, 0, 5);
            mixerItems[3].FadeTo(1, 0, 5);
            mixerItems[4].FadeTo(1, 0, 5);
            mixerItems[5].FadeTo(1, 0, 5);
            mixerItems[6].FadeTo(1, 0, 5);
            mixerItems[7].FadeTo(1, 0, 5);
            mixerItems[8].SetActive(true);
            mixerItems[8].FadeTo(0, 1, 5);
            loader.SetActive(true);
            bar.SetScale(0, 1, 1);
            bar.scaleTo(1, 1, 1, 5);
        }
        else
        {
            settingMngr.StopSounds();

			Steps[0].Invoke();
            if (btnsprs.Length > 0)
                btn.SetSprite(btnsprs[0]);

        }
        isStoveOn = !isStoveOn;
        arrow.SetActive(false);
        btn.EnableDrag(false);
        settingMngr.BtnClickSnd();
    }
    public void ShowDoneBtn()
    {
        doneBtn.SetActive(true);
        settingMngr.BtnClickSnd();
    }
    /// <summary>
    /// Target of the scaleTo call in ShowFinalGroup; it reveals the next and more buttons and the
    /// house ad if one was found.
    /// </summary>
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
