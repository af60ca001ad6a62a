/*
 * Runs a standalone drag-and-drop puzzle. Drag objects are grouped by ItemSeparator and must be
 * dropped near the hit target whose index equals their group. Setup is deferred one second after
 * Start, and only then are the object names tagged. The begin, drag and end handlers move the
 * current object, reparenting it while dragged. Progress counters and the end object are updated
 * on each match. Optional modes add a box that must be closed, a freeze after each drop, and a
 * target that moves in at the start and back at the end.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DragAndDropManager : MonoBehaviour
{
    private SettingsManager settingMngr;
    public GameObject[] DragObjects, DragHit, DragEndObjects;
    public GameObject[] Clips;
    public GameObject[] dustbinMovePoses;
    public GameObject curObj, HandArrow, runObj, dragPopup, OuterParent, InnerParent, box;
    /// <summary>
    /// Static, so the last revealed end object is shared by every instance of this class.
    /// </summary>
    public static GameObject curEndObj;
    public Text dragCountText;
    public bool DragOnStart = true, EndObjectVisible = true, hideEndObjects = true;
    public bool CustomEndMode, isStartMove, isEndMove, isLastHide;
    public bool TutorialMode = true;
    public int[] tempArr, tempArr2;
    public int TotalDragItems, CompletedItems, RemainingItems;
    public string LevelName;
    public string[] ItemSeparator;
    public ParticleSystem StarParticle;
    /// <summary>
    /// handStartObj picks which drag object and hit target the tutorial hand animates between.
    /// </summary>
    public int curStep, prevStep, handStartObj;

    public UnityEvent onCompleteDrag;

    int curDragID;
    int CurEndID;
    /// <summary>
    /// With freezeCount at 1, freeze mode locks dragging after every successful drop; nothing in
    /// this class sets isFreeze back to false.
    /// </summary>
    int freezeCount = 1;
    int curFreezeCount;
    public bool isFreeze, isFreezeMode, isBoxClose = true, isFirst;
    public Sprite[] boxSprs;
    /* Drag Begins Here*/
    Vector3 Pos;
    void Start()
    {
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        // Delays setup by one second, so drag handlers fired before then find untagged names.
        Invoke("startSetup", 1);
    }

    void startSetup()
    {
        for (int i = 0; i < DragObjects.Length; i++)
        {
            checkCanvasGroup(DragObjects[i]);
            DragObjects[i].EnableDrag(false);
        }

        if (hideEndObjects)
        {
            for (int i = 0; i < DragEndObjects.Length; i++)
            {
                DragEndObjects[i].SetActive(false);
            }
        }

        // Parses each separator string as a group size; the name-tagging loop below follows the
        // same scheme as the cleaning manager. With sizes 2 and 3, objects 0 and 1 are group 0 and
        // objects 2 to 4 are group 1.
        tempArr = new int[ItemSeparator.Length];
        for (int i = 0; i < tempArr.Length; i++)
        {
            tempArr[i] = int.Parse(ItemSeparator[i].ToString());
        }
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
        for (int i = 0; i < DragHit.Length; i++)
        {
            DragHit[i].name = i.ToString();
        }
        if (DragOnStart)
        {
            InitDragFunction();
        }
    }

    /// <summary>
    /// Unlocks all drag objects and adds their count to TotalDragItems and RemainingItems; the
    /// counters are added to, not reset, on each call.
    /// </summary>
    public void InitDragFunction()
    {
        for (int i = 0; i < DragObjects.Length; i++)
        {
            DragObjects[i].EnableDrag(true);
            TotalDragItems++;
            RemainingItems++;
        }
        if (TutorialMode)
        {
            if (HandArrow != null)
            {
                HandArrow.arrowhandAnim(DragObjects[handStartObj], DragHit[handStartObj], 1f);
            }
            else
            {
                ErrorThrow("Hand Pointer Missing");
            }
            if (dragPopup != null)
            {
                dragPopup.SetActive(true);
            }
        }
        if (isStartMove)
        {
            // Moves the first hit target from the first pose to the second at the start;
            // checkDragItemEnd moves it back.
            DragHit[0].moveTo(dustbinMovePoses[0], dustbinMovePoses[1], 1);
        }
    }

    public void beginDragItems(GameObject obj)
    {
        if (!isFreeze)
        {
            if (TutorialMode)
            {
                if (HandArrow != null)
                {
                    HandArrow.HideHand();
                }
            }
            if (DragObjects.Length > 0)
            {
                curObj = obj;
                string[] tempString = obj.name.Split('-');
                curDragID = int.Parse(tempString[1]);
                CurEndID = int.Parse(tempString[2]);
                Pos = curObj.GetPosition();
                if (OuterParent != null)
                {
                    // Reparents to OuterParent while dragging; EndDragItems moves the object to
                    // InnerParent before restoring its position.
                    curObj.transform.SetParent(OuterParent.transform);
                }
            }
            else
            {
                ErrorThrow("Drag Object Not Set");
            }
        }
    }
    public void onDragItems()
    {
        if (!isFreeze)
        {
            if (DragObjects.Length > 0)
            {
                curObj.getMousePosition();
            }
        }
    }
    public void EndDragItems()
    {
        // In the PlayRoom level, drops are rejected while the box is open: the object snaps back
        // and nothing else runs.
        if (LevelName == "PlayRoom")
        {
            if (!isBoxClose)
            {
                curObj.SetPosition(Pos);
                return;
            }
        }
        if (!isFreeze)
        {
            if (DragHit.Length > 0)
            {
                for (int i = 0; i < DragHit.Length; i++)
                {
                    float dist = curObj.getDistance(DragHit[i]);
                    // Matches within 3 units when the target's index-name equals the object's
                    // group. The first match hides the object and updates the counters.
                    if (dist < 3 && curDragID == int.Parse(DragHit[i].name))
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

                        if (isFreezeMode)
                        {
                            curFreezeCount += 1;
                            if (curFreezeCount >= freezeCount)
                            {
                                curFreezeCount = 0;
                                isFreeze = true;
                            }
                        }
                        if (dragPopup != null)
                        {
                            dragPopup.SetActive(false);
                        }

                        if (EndObjectVisible)
                        {
                            // The bounds check uses the target index i, while the object revealed
                            // is chosen by the object's own index CurEndID.
                            if (DragEndObjects.Length > (i))
                            {
                                DragEndObjects[CurEndID].SetActive(true);
                                curEndObj = DragEndObjects[CurEndID];
                            }
                            else
                            {
                                ErrorThrow("Drag End Item Not Set");
                            }
                            // In the Fridge level's custom mode, the revealed end object's Image
                            // is set to opaque white.
                            if (CustomEndMode && LevelName == "Fridge")
                            {
                                curEndObj.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                            }
                        }
                        CompletedItems += 1;
                        if (dragCountText != null)
                        {
                            dragCountText.text = CompletedItems + "/" + DragObjects.Length;
                        }
                        RemainingItems -= 1;
                        settingMngr.RevealSnd();
                        break;
                    }
                }
                checkDragItemEnd();
            }
            else
            {
                ErrorThrow("Drag Hit Object Not Set");
            }
            if (DragObjects.Length > 0)
            {
                if (InnerParent != null)
                {
                    curObj.transform.SetParent(InnerParent.transform);
                }
                curObj.SetPosition(Pos);
            }
        }
    }

    /// <summary>
    /// Completes the puzzle once every drag object is placed. It does so only when onCompleteDrag
    /// has inspector listeners. It then locks this object's dragging, optionally hides it, fires
    /// the event, and moves the target back from the second pose to the first.
    /// </summary>
    private void checkDragItemEnd()
    {
        if ((DragObjects.Length > 0) && (CompletedItems >= DragObjects.Length))
        {
            ErrorThrow("DRAG AND DROP FINISHED");
            if (onCompleteDrag.GetPersistentEventCount() > 0)
            {
                gameObject.EnableDrag(false);
                if (isLastHide)
                {
                    gameObject.SetActive(false);
                }
                onCompleteDrag.Invoke();
                if (isEndMove)
                {
                    DragHit[0].moveTo(dustbinMovePoses[1], dustbinMovePoses[0], 1);
                }
            }
        }
    }

    void checkCanvasGroup(GameObject obj)
    {
        if (obj.GetComponent<CanvasGroup>() == null)
        {
            obj.AddComponent<CanvasGroup>();
        }
    }
    void ErrorThrow(string str)
    {
        print(str);
    }

    /// <summary>
    /// Toggles the box between open (first sprite) and closed (second sprite). Since PlayRoom drops
    /// need a closed box, each click switches whether drops are accepted.
    /// </summary>
    public void BoxControl()
    {
        SettingsManager.Instance.BtnClickSnd();
        isBoxClose = !isBoxClose;
        if (!isBoxClose)
        {
            box.SetSprite(boxSprs[0], 100, true);
        }
        else
        {
            box.SetSprite(boxSprs[1], 100, true);
        }
    }
}
