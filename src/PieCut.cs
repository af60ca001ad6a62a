/*
 * Runs a pie-cutting level. Start sizes isPlaced to the number of end positions and shows the
 * knife with a hand hint. Dropping the knife near piecesP plays the cut animation at
 * animKnifePos[count]; 2 s later KnifeEndCheck slides pieces[count] to its end position, advances
 * count, and either re-shows the knife or finishes. EndDragBowl and EndDragPiece form a second
 * path that places pieces one per drop, and it shares the same count.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
public class PieCut : MonoBehaviour
{
    public GameObject arrow, hand, nextBtn, doneBtn, moreBtn, hAd;
    public GameObject runObj, knife, animKnifeP, animKnife,piecesP, piecesP1;
    public string levelMode;
    public ParticleSystem rewP;
    public GameObject[] pieces, animKnifePos,pieceEndPoses;
    int curId, count;
    float dist,posY;
    bool isStoveOn;
    bool[] isPlaced;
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
        // There is one flag per cut, indexed by count, so that a step is only accepted once.
        isPlaced = new bool[pieceEndPoses.Length];
        ShowKnife();
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void ShowKnife()
    {
        knife.popUp(0, 1, 1);
        hand.arrowhandAnim(knife, animKnifePos[0], 1);
    }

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
    public void DragRunObj()
    {
        runObj.getMousePosition();
    }
    public void EndDragKnife()
    {

        dist = runObj.getDistance(piecesP);
        // isPlaced[count] rejects a second drop of the same cut during the 2 s before
        // KnifeEndCheck advances count.
        if (dist < 8 && !isPlaced[count])
        {
            isPlaced[count] = true;
                curObj.SetActive(false);
                settingMngr.DropSnd();
                // With levelMode "Staberry", the second cut (count 1) mirrors the knife
                // horizontally.
                if(count==1&&levelMode == "Staberry")
                animKnifeP.transform.localScale = new Vector3(-1, 1, 1);
                animKnifeP.SetPosition(animKnifePos[count]);
                // The index comes from the parent's Length() minus 2 minus count: for example, 10
                // with count 1 gives index 7.
                animKnifeP.transform.SetSiblingIndex(animKnifeP.transform.parent.gameObject.Length() - 2 - count);
                animKnifeP.SetActive(true);
                animKnife.Play("PieKnifeAnim");
                Invoke("KnifeEndCheck", 2.0f);


        }
        else
        {
            curObj.SetSprite(curSpr);
        }
        curObj.setAlpha(1);
        runObj.SetActive(false);

    }
    public void EndDragBowl()
    {

        dist = runObj.getDistance(piecesP);
        if (dist < 4 )
        {
            curObj.SetActive(false);
            settingMngr.DropSnd();
            animKnifeP.SetActive(true);
            animKnife.SetActive(true);
            animKnife.FadeTo(0, 1, 3);
            // EnablePieces runs by name after the 3 s fade, then makes piecesP1 draggable with a
            // hand hint.
            Invoke("EnablePieces",3f);
        }
        else
        {
            curObj.SetSprite(curSpr);
        }
        curObj.setAlpha(1);
        runObj.SetActive(false);

    }
    public void EndDragPiece()
    {

        dist = runObj.getDistance(piecesP);
        if (dist < 2)
        {
            curObj.SetActive(false);
            settingMngr.DropSnd();
            pieces[count].SetActive(true);
            // Each drop within 2 units reveals the next piece; once all are shown, the done button
            // appears.
            count++;
            if (count >= pieces.Length)
            {
                doneBtn.SetActive(true);
                settingMngr.LevelFinishSnd();
            }
        }
        else
        {
            curObj.SetSprite(curSpr);
        }
        curObj.setAlpha(1);
        runObj.SetActive(false);

    }
    void EnablePieces()
    {
        animKnifeP.SetActive(false);
        piecesP1.EnableDrag(true);
        hand.arrowhandAnim(piecesP1,  piecesP, 1);
    }
    void KnifeEndCheck()
    {
        animKnifeP.SetActive(false);
        // The move passes "EnableKnife" so the knife becomes draggable again after the piece
        // arrives. Count is advanced right away, so the end check below uses the next index.
        pieces[count].moveTo(pieces[count], pieceEndPoses[count], 0.7f, this.gameObject, "EnableKnife");
            count++;
            if (count >= pieceEndPoses.Length)
            {
                doneBtn.SetActive(true);
                settingMngr.LevelFinishSnd();
            }
        else
        {
            knife.SetActive(true);
        }
    }
    void EnableKnife()
    {       
                knife.EnableDrag(true);   
    }
    /// <summary>
    /// Plays the reveal sound and moves the rewP particle system onto obj before playing it.
    /// </summary>
    void PlayReveal(GameObject obj)
    {
        settingMngr.RevealSnd();
        rewP.gameObject.SetPosition(obj);
        rewP.Play();
    }


    public void LevelFinished1()
    {
        nextBtn.SetActive(true);
        settingMngr.LevelFinishSnd();
		if (hAd != null) {
			hAd.SetActive(true);
		}
		moreBtn.SetActive(true);

    }
}
