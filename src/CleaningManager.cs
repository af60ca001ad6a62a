/*
 * Runs a two-phase room-cleaning minigame: players first drag items onto matching targets, then
 * rub cleaning tools over dirt and water objects in a configured order. Start tags every drag
 * object's name with its group and index. The drop handlers read those tags back to match objects
 * to targets. Once every drag object has been placed, the cleaning phase enables one tool at a
 * time from cleaningOrder. onDrag changes the alpha of the tool's target objects and drives a
 * progress bar until ProgressEndCheck finishes that tool and moves to the next. A once-per-second
 * timer also turns three clock hands to the current time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CleaningManager : MonoBehaviour
{
    /// <summary>
    /// Parallel arrays indexed by tool ID: CleanObjects[n] is named n in startCleaningProcess, and
    /// BeginClean uses that ID for CleanHit, CleanParticle and rub.
    /// </summary>
    public GameObject[] CleanObjects, CleanHit;
    public GameObject[] DragObjects, DragHit, DragEndObjs;
    public GameObject[] Arrows;
    public GameObject[] CleanPopup;
    public GameObject[] cleanIconBtn;

    public GameObject[] drops, dust1, dirtyMud;
    public GameObject[] sprayWater, floorWater;
    public GameObject[] dummy;

    public GameObject loader, bar;
    public GameObject handArrow, dragItemPopup, cleanObjPanel, eye;

    public GameObject curObj, curarrow, curCleanHit;

    public GameObject secondStick, HourStick, MinuteStick;
    private int mins;
    private int secs;
    private int hours;

    public GameObject popup;
    /// <summary>
    /// Each entry is parsed as an integer group size; consecutive drag objects are assigned to
    /// groups in this order.
    /// </summary>
    public string[] dragItemsSeperator;

    public int showerMode;
    public int soundStartIndex;

    public float dist;

    public ParticleSystem StarParticle;
    public ParticleSystem[] CleanParticle;
    public Text dragCountText;
    Vector3 Pos;
    public float DragHitValue = 1f, CleanHitValue = 2f, fadeSpeed = 0.005f;
    /// <summary>
    /// Bar fill for the active tool, recomputed on each rub inside a target's radius;
    /// ProgressEndCheck treats 0.98 or more as done.
    /// </summary>
    float[] time;
    float scaleVal = 0;
    bool isActive;

    /// <summary>
    /// rub[n] is set by EnableObj and cleared by ProgressEndCheck, so onDrag only has an effect
    /// while tool n is the active, unfinished one.
    /// </summary>
    public bool[] rub;

    public bool isDragObjAtStart = true;
    public bool isEyeMode;
    public bool isPopupAvailable;
    public bool isSelfStart = true;
    public bool TestingMode;
    public bool proceedToClean = true;
    public bool isIconClean;

    public UnityEvent onCompleteDragItem;
    public UnityEvent onCompleteCleaning;

    /// <summary>
    /// A string of single digits, each a CleanObjects index, giving the order in which tools are
    /// offered; "0213" yields tools 0, 2, 1, 3.
    /// </summary>
    public string cleaningOrder;
    /// <summary>
    /// dragCount counts successful drops and is compared with DragObjects.Length to end the drag
    /// phase.
    /// </summary>
    int curID, curItem, dragCount;
    /// <summary>
    /// curBtn is the position of the next unused entry in cleaningOrder; it advances each time a
    /// tool or icon is enabled.
    /// </summary>
    int curDragID, curBtn, curEndID;
    int[] tempArr, tempArr2;
    int curStep, prevStep;

    SettingsManager settingMngr;
    // Use this for initialization
    void Start()
    {
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        // Updates the clock hands immediately and then every second for as long as the component
        // lives.
        InvokeRepeating("GetDate", 0f, 1f);

        // Every drag object gets a CanvasGroup and starts non-draggable; InitGame enables them
        // later.
        for (int i = 0; i < DragObjects.Length; i++)
        {
            checkCanvasGroup(DragObjects[i]);
            DragObjects[i].EnableDrag(false);
        }
        if (cleanObjPanel != null)
        {
            cleanObjPanel.SetActive(false);
        }
        else
        {
            ErrorThrow("Cleaning Object Panel not set");
        }
        for (int i = 0; i < CleanObjects.Length; i++)
        {
            checkCanvasGroup(CleanObjects[i]);
            CleanObjects[i].EnableDrag(false);
            CleanObjects[i].SetActive(false);
        }
        for (int i = 0; i < DragEndObjs.Length; i++)
        {
            DragEndObjs[i].SetActive(false);
        }
        for (int i = 0; i < CleanPopup.Length; i++)
        {
            CleanPopup[i].SetActive(false);
        }

        // The array is sized by DragHit.Length but read from dragItemsSeperator, so the separator
        // needs at least as many entries as there are hit targets.
        tempArr = new int[DragHit.Length];
        for (int i = 0; i < tempArr.Length; i++)
        {
            tempArr[i] = int.Parse(dragItemsSeperator[i].ToString());
        }
        // Names each drag object "DragObjects-group-index". With group sizes 3 and 2 and five
        // objects, objects 0 to 2 fall in group 0, and object 3 fails 3 < 3, so it bumps curStep
        // to 1. Object 4 then gets prevStep 3 and passes 4 < 5. The else branch advances only one
        // group per object.
        for (int i = 0; i < DragObjects.Length; i++)
        {
            if ((curStep - 1) >= 0)
            {
                prevStep = 0;
                for (int j = 0; j < curStep; j++)
                {
                    prevStep += tempArr[j];
                }
            }

            if (i < (tempArr[curStep] + prevStep))
            {
                DragObjects[i].name = "DragObjects-" + curStep + "-" + i;
            }
            else
            {
                curStep++;
                DragObjects[i].name = "DragObjects-" + curStep + "-" + i;
            }
        }
        // Each hit target's name becomes its index, so target i only accepts objects from group i.
        for (int i = 0; i < DragHit.Length; i++)
        {
            DragHit[i].name = i.ToString();
        }

        if (isSelfStart)
        {
            InitGame();
        }
    }

    private void GetDate()
    {
        DateTime x = DateTime.Now;
        hours = x.Hour;
        mins = x.Minute;
        secs = x.Second;

        // Six degrees per second or minute and thirty per hour, negated so the hands turn
        // clockwise; hour 15 gives -450°, the same position as 3 o'clock.
        secondStick.SetRotation(0, 0, -(secs * 6));
        MinuteStick.SetRotation(0, 0, -(mins * 6));
        HourStick.SetRotation(0, 0, -(hours * 30));
    }

    /// <summary>
    /// Either starts the drag phase with a hand hint from the first drag object to its end object,
    /// or skips straight to cleaning when isDragObjAtStart is false.
    /// </summary>
    void InitGame()
    {
        popup.popUp(0, 1, 2);
        if (isDragObjAtStart)
        {
            ErrorThrow("DRAG AND DROP STARTED");
            if (isPopupAvailable)
            {
                if (dragItemPopup != null)
                {
                    dragItemPopup.SetActive(true);
                }
                else
                {
                    ErrorThrow("Drag Item Popup Not Set");
                }
            }
            if (DragObjects.Length > 0)
            {
                for (int i = 0; i < DragObjects.Length; i++)
                {
                    DragObjects[i].EnableDrag(true);
                }
            }
            else
            {
                ErrorThrow("Drag Objects Not Set");
            }
            if (handArrow != null)
            {
                if (DragObjects[0] != null)
                {
                    handArrow.arrowhandAnim(DragObjects[0], DragEndObjs[0], 1.5f);
                }
                else
                {
                    ErrorThrow("Drag Objects Not Set");
                }
            }
            else
            {
                ErrorThrow("Arrow Hand Item Not Set");
            }
        }
        else
        {
            startCleaningProcess();
        }
    }

    /// <summary>
    /// Reads the group and index back out of the name assigned in Start and remembers the start
    /// position so EndDragItems can snap the object back.
    /// </summary>
    public void beginDragItems(GameObject obj)
    {
        handArrow.HideHand();
        if (DragObjects.Length > 0)
        {
            curObj = obj;
            string[] tempString = obj.name.Split('-');
            curDragID = int.Parse(tempString[1]);
            curEndID = int.Parse(tempString[2]);
            Pos = curObj.GetPosition();
        }
        else
        {
            ErrorThrow("Drag Object Not Set");
        }
    }
    public void onDragItems()
    {
        if (DragObjects.Length > 0)
        {
            curObj.getMousePosition();
        }
    }
    /// <summary>
    /// A drop counts only if the object is within 2 units of a target whose name equals its group
    /// ID; the first match wins. The match hides the object and reveals the end object at the
    /// object's own index.
    /// </summary>
    public void EndDragItems()
    {
        if (DragHit.Length > 0)
        {
            for (int i = 0; i < DragHit.Length; i++)
            {
                float dist = curObj.getDistance(DragHit[i]);
                print(dist);
                if (dist < 2f && curDragID == int.Parse(DragHit[i].name))
                {
                    if (StarParticle != null)
                    {
                        StarParticle.gameObject.SetPosition(curObj);
                        StarParticle.Play();
                    }
                    else
                    {
                        ErrorThrow("Star Particle Not Set");
                    }
                    curObj.SetActive(false);
                    if (DragEndObjs.Length > (curEndID))
                    {
                        DragEndObjs[curEndID].SetActive(true);
                    }
                    else
                    {
                        ErrorThrow("Drag End Item Not Set");
                    }
                    // The displayed total is fixed at 15 regardless of how many drag objects
                    // exist.
                    dragCount++;
                    dragCountText.text = dragCount + "/15";
                    settingMngr.RevealSnd();
                    break;
                }
            }
            // Runs after every drop attempt, matched or not.
            checkDragItemEnd();
        }
        else
        {
            ErrorThrow("Drag Hit Object Not Set");
        }
        // The dragged object always returns to its start position; after a match it is already
        // hidden.
        if (DragObjects.Length > 0)
        {
            curObj.SetPosition(Pos);
        }
    }

    /// <summary>
    /// Finishes the drag phase once the drop count reaches the number of drag objects. The
    /// listeners run only if some are assigned in the inspector. Cleaning then starts only when
    /// proceedToClean is set.
    /// </summary>
    void checkDragItemEnd()
    {
        if ((DragObjects.Length > 0) && (dragCount >= DragObjects.Length))
        {
            popup.popUp(1, 0, 2);
            ErrorThrow("DRAG AND DROP FINISHED");
            if (onCompleteDragItem.GetPersistentEventCount() > 0)
            {
                onCompleteDragItem.Invoke();
            }
            if (proceedToClean)
            {

                startCleaningProcess();
            }
        }
    }
    /// <summary>
    /// Renames tools to their indices and parses cleaningOrder into tempArr2. In icon mode it shows
    /// the icon panel and unlocks the first icon. Otherwise it enables the first tool directly and
    /// advances curBtn.
    /// </summary>
    public void startCleaningProcess()
    {
        ErrorThrow("CLEANING PROCESS STARTED");
        for (int k = 0; k < cleanIconBtn.Length; k++)
        {
            checkCanvasGroup(cleanIconBtn[k]);
        }
        for (int i = 0; i < CleanObjects.Length; i++)
        {
            CleanObjects[i].name = i.ToString();
        }
        if (cleaningOrder.Length > 0)
        {
            tempArr2 = new int[cleaningOrder.Length];
            for (int i = 0; i < cleaningOrder.Length; i++)
            {
                tempArr2[i] = int.Parse(cleaningOrder[i].ToString());
            }
            // rub is rebuilt here, so every tool starts inactive until EnableObj sets its flag.
            rub = new bool[CleanObjects.Length];
            curID = tempArr2[curBtn];
        }

        if (isIconClean)
        {
            EnableBtn();
            cleanObjPanel.SetActive(true);
            for (int i = 0; i < cleanIconBtn.Length; i++)
            {
                cleanIconBtn[i].popUp(0, 1, 1);
            }
        }
        else
        {
            EnableObj(tempArr2[curBtn]);
            curBtn++;
        }
    }
    /// <summary>
    /// Locks every icon button, then unlocks only the one whose index is next in the order, and
    /// advances the position.
    /// </summary>
    void EnableBtn()
    {
        int n = tempArr2[curBtn];
        for (int i = 0; i < cleanIconBtn.Length; i++)
        {
            cleanIconBtn[i].EnableDrag(false);
        }
        cleanIconBtn[n].EnableDrag(true);
        curBtn++;
    }

    /// <summary>
    /// Shows, unlocks and pops up tool n, optionally shows its hint popup, and arms it for rubbing
    /// via rub[n].
    /// </summary>
    public void EnableObj(int n)
    {
        CleanObjects[n].SetActive(true);
        CleanObjects[n].EnableDrag(true);
        CleanObjects[n].popUp(0, 1, 0.7f);
        if (isPopupAvailable)
        {
            if (CleanPopup.Length > 0)
            {
                if (CleanPopup[n] != null)
                {
                    CleanPopup[n].SetActive(true);
                }
                else
                {
                    ErrorThrow("Clean Popup Not Set");
                }
            }
            else
            {
                ErrorThrow("Clean Popup Not Set");
            }
        }
        rub[n] = true;
    }
    /// <summary>
    /// The tool's name gives curID. When no CleanHit entry exists for that ID, the tool itself is
    /// the point whose distance to the dirt is measured.
    /// </summary>
    public void BeginClean(GameObject obj)
    {
        curID = int.Parse(obj.name);
        curObj = obj;
        Pos = curObj.transform.position;
        if (loader != null)
        {
            loader.SetActive(true);
        }
        else
        {
            ErrorThrow("Progress Loader Not Set");
        }
        if ((CleanParticle.Length > 0) && (CleanParticle[curID] != null))
        {
            CleanParticle[curID].gameObject.SetActive(true);
        }

        // The sound index is offset by soundStartIndex; with offset 4, tool 2 plays sound 6.
        setSounds(curID);

        if (CleanHit[curID] == null)
        {
            curCleanHit = curObj;
        }
        else
        {
            curCleanHit = CleanHit[curID];
        }
    }
    /// <summary>
    /// Called every drag frame. It changes the alpha of each target in range of curCleanHit in a
    /// per-tool direction and rescales the bar from the array's getAlpha divided by its length.
    /// ProgressEndCheck runs once for every target still counted, in range or not.
    /// </summary>
    public void onDrag()
    {
        if (rub[curID])
        {
            curObj.getMousePosition();

            #region Clean for first row
            // Fades dust by 0.005 per frame, so a fully opaque patch needs 200 in-range frames.
            // Finishing tool 0 increments showerMode, which stops this branch running again.
            if (curID == 0 && showerMode == 0)
            {
                for (int i = 0; i < dust1.Length; i++)
                {
                    if (dust1[i].getAlpha() > 0)
                    {
                        dist = curCleanHit.getDistance(dust1[i]);
                        if (dist < 1.5f)
                        {
                            CleanParticle[curID].Emit(1);
                            dust1[i].setAlpha(dust1[i].getAlpha() - 0.005f);
                            scaleVal = dust1.getAlpha() / dust1.Length;
                            // Inverted because the dust fades as cleaning progresses: the bar
                            // grows as alpha falls.
                            scaleVal = 1 - scaleVal;
                            bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                        }
                        ProgressEndCheck();
                    }
                }
            }
            #endregion

            #region Clean for third row
            // The spray tool raises water alpha by 0.2 per in-range frame, so the bar fills
            // without inversion.
            if (curID == 1)
            {
                for (int i = 0; i < sprayWater.Length; i++)
                {
                    if (sprayWater[i].getAlpha() < 1)
                    {
                        float dist = curCleanHit.getDistance(sprayWater[i]);
                        if (i == 1)
                        {
                            print(dist);
                        }
                        if (dist < 1.5f)
                        {
                            print("jijo");
                            CleanParticle[curID].Emit(1);
                            sprayWater[i].setAlpha(sprayWater[i].getAlpha() + 0.2f);
                            scaleVal = sprayWater.getAlpha() / sprayWater.Length;
                            bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                        }
                        ProgressEndCheck();
                    }
                }
            }
            // Tool 2 fades the sprayed water and the mud at the same index together, so dirtyMud
            // must be at least as long as sprayWater.
            if (curID == 2)
            {

                for (int i = 0; i < sprayWater.Length; i++)
                {
                    if (sprayWater[i].getAlpha() > 0)
                    {
                        dist = curCleanHit.getDistance(sprayWater[i]);
                        if (dist < 1.5f)
                        {
                            CleanParticle[curID].Emit(1);
                            sprayWater[i].setAlpha(sprayWater[i].getAlpha() - 0.005f);
                            dirtyMud[i].setAlpha(dirtyMud[i].getAlpha() - 0.005f);
                            scaleVal = sprayWater.getAlpha() / sprayWater.Length;
                            scaleVal = 1 - scaleVal;
                            bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                        }
                        ProgressEndCheck();
                    }
                }
            }
            #endregion

            #region Clean for fourth row
            // Floor water uses a wider 3-unit radius and the same fade rate as the dust.
            if (curID == 3)
            {
                for (int i = 0; i < floorWater.Length; i++)
                {
                    if (floorWater[i].getAlpha() > 0)
                    {
                        dist = curCleanHit.getDistance(floorWater[i]);
                        if (dist < 3f)
                        {
                            CleanParticle[curID].Emit(1);
                            floorWater[i].setAlpha(floorWater[i].getAlpha() - 0.005f);
                            scaleVal = floorWater.getAlpha() / floorWater.Length;
                            scaleVal = 1 - scaleVal;
                            bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                        }
                        ProgressEndCheck();
                    }
                }
            }
            #endregion

            #region Clean for fifth row
            // Tools 6, 8 and 9 share the dummy targets, raising their alpha within 3.5 units, and
            // emit no particles.
            if (curID == 6 || curID == 8 || curID == 9)
            {
                for (int i = 0; i < dummy.Length; i++)
                {
                    if (dummy[i].getAlpha() < 1)
                    {
                        dist = curCleanHit.getDistance(dummy[i]);
                        if (dist < 3.5f)
                        {
                            dummy[i].setAlpha(dummy[i].getAlpha() + 0.005f);
                            scaleVal = dummy.getAlpha() / dummy.Length;
                            bar.transform.localScale = new Vector3(scaleVal, 1, 1);
                        }
                        ProgressEndCheck();
                    }
                }
            }
            #endregion

        }
    }

    /// <summary>
    /// Releasing a tool mid-clean stops its sound, returns it and hides its particles but leaves
    /// rub set, so the player can pick it up again.
    /// </summary>
    public void EndClean()
    {
        settingMngr.StopSounds();
        curObj.transform.position = Pos;
        if ((CleanParticle.Length > 0) && (CleanParticle[curID] != null))
        {
            CleanParticle[curID].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// When the bar reaches 0.98, it completes the active tool: it resets the bar to a sliver,
    /// disarms and hides the tool, then moves to the next one.
    /// </summary>
    void ProgressEndCheck()
    {
        if (scaleVal >= 0.98f)
        {
            if (curID == 0)
                showerMode++;
            if ((CleanParticle.Length > 0) && (CleanParticle[curID] != null))
            {
                CleanParticle[curID].gameObject.SetActive(false);
            }
            scaleVal = 0f;
            rub[curID] = false;
            loader.SetActive(false);
            settingMngr.StopSounds();
            bar.transform.localScale = new Vector3(0.01f, 1, 1);
            curObj.transform.position = Pos;
            curObj.SetActive(false);
            checkCleaningEnd();
        }
    }
    /// <summary>
    /// Ends the level once every cleaningOrder entry has been used. Otherwise it enables the next
    /// icon or tool in the same way startCleaningProcess did.
    /// </summary>
    void checkCleaningEnd()
    {
        if (curBtn >= cleaningOrder.Length)
        {
            ErrorThrow("CLEANING LEVEL FINSIHED");
            if (onCompleteCleaning.GetPersistentEventCount() > 0)
            {
                onCompleteCleaning.Invoke();
            }
        }
        else
        {
            if (isIconClean)
            {
                EnableBtn();
            }
            else
            {
                print(tempArr2[curBtn]);
                EnableObj(tempArr2[curBtn]);
                curBtn++;
            }
        }
    }
    void setSounds(int n)
    {
        settingMngr.PlayParticleSnd(soundStartIndex + n);    
    }
    /// <summary>
    /// Adds a CanvasGroup only when the object lacks one, so repeated calls never stack components.
    /// </summary>
    void checkCanvasGroup(GameObject obj)
    {
        if (obj.GetComponent<CanvasGroup>() == null)
        {
            obj.AddComponent<CanvasGroup>();
        }
    }
    /// <summary>
    /// Only logs through print; nothing is thrown and the caller carries on.
    /// </summary>
    void ErrorThrow(string str)
    {
        print(str);
    }
}
