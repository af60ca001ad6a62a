/*
 * Runs a step-by-step fabric task: picking a color tints every cloth piece, then the player drags
 * tape, taps the marker and swipes two lines, and taps the scissors and swipes two cuts. The
 * lineStep counter runs from 0 to 4 and decides what each swipe does; endDragPos advances it and
 * the delayed cutStop finishes each cut. Timed Invoke calls chain the steps, and EnableObj
 * switches CanvasGroup input so that only the current tool responds. LevelFinish shows the ending
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseFabric : MonoBehaviour {

    public Color[] colors;

    public GameObject fabricFull;
    public GameObject next;
    public GameObject btnSet;
    public GameObject scissor;
    public GameObject tape ;
    public GameObject marker ;
    public GameObject tape2 ;
    public GameObject cloth1 ;
    public GameObject cloth2 ;
    public GameObject cloth3 ;

    public GameObject dragItems ;
    public GameObject curObj ;

    public GameObject myCamera ;
    public GameObject high1 ;
    public GameObject high2 ;
    public GameObject line1 ;
    public GameObject line2 ;

    public GameObject markerD ;
    public GameObject scissorD ;

    public GameObject tapeH  ;
    public GameObject  moreBtn ;

    public GameObject cloth3E ;
    public GameObject cloth1E ;

    public GameObject cut1 ;
    public GameObject cut2 ;


    public GameObject[] Ar;

    public GameObject[] nextBtn ;
    public GameObject[] title ;
    public Text disp;
    
    public ParticleSystem[] cutPart;
    public ParticleSystem flower1;
    public ParticleSystem flower2;

    int tempColor;
    /// <summary>
    /// Progress counter: 0 and 1 are marker swipes, 2 and 3 are cuts, and 4 means finished.
    /// </summary>
    int lineStep;
    bool isMarkerOpen;
    bool isScissorOpen;

    Vector3 pos;
    Vector3 startPos;
    Vector3 endPos;

    private SettingsManager settingMngr;
    private VideoAdsManager videoAdsMngr;

    void Start () {
        isMarkerOpen = false ;
        lineStep = 0 ;
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
    }

    /// <summary>
    /// n indexes colors and must be in range. DressMode 1 or 2 stores the choice in the first
    /// commonVar slot, and any other mode stores it in the second.
    /// </summary>
    public void chooseColor(int n){
        settingMngr.BtnClickSnd();
        tempColor = n ;
        fabricFull.SetActive(true);
        // Starts at zero scale so that the iTween call grows it to full size over 0.5 seconds.
        fabricFull.transform.localScale = Vector3.zero;
        iTween.ScaleTo(fabricFull,new Vector3(1,1,1),0.5f);
        next.SetActive(true);
        fabricFull.SetColor (colors[n]);
        cloth1.SetColor (colors[n]);
        cloth2.SetColor (colors[n]);
        cloth3.SetColor (colors[n]);
        cloth1E.SetColor (colors[n]);
        cloth3E.SetColor (colors[n]);

        if (commonVar.DressMode == 1 || commonVar.DressMode == 2) {
            commonVar.colorNo = n;
            commonVar.clothColor = colors [n];
        } else {
            commonVar.colorNo2 = n;
            commonVar.clothColor2 = colors [n];
        }
    }

    public void nextMode(){
        next.SetActive(false);
        btnSet.SetActive(false);
        dragItems.SetActive(true);
        Ar[0].SetActive(true);
        EnableObj(tape,true); 
        settingMngr.BtnClickSnd();
    }

    public void beginDragObj(GameObject obj){
        curObj = obj ;
        Ar[0].SetActive(false);
        pos = obj.transform.position ;
        // Moving the item to last sibling draws it above its siblings in the UI.
        obj.transform.SetAsLastSibling();
    }
    public void onDragObj(){
        curObj.transform.position = getTouchPosition();
        print(getTouchPosition());
    }
    public void endDragObj(){
        tape2.SetActive(true);
        tapeH.SetActive(true);
        EnableObj(tape,false);
        tape.SetActive(false);
        // The dragged item snaps back to where it was picked up; tape2 and tapeH show the placed
        // tape instead, and the marker appears 1.5 seconds later.
        curObj.transform.position = pos;
        Invoke("showMarker",1.5f);
        settingMngr.DropSnd();
    }

    public void markerOpen(){
        // The flag makes every tap after the first do nothing.
        if (!isMarkerOpen) {
            isMarkerOpen = true;
            marker.SetActive (false);
            settingMngr.PlayAtOnce (6);
            EnableObj (marker, false);
            high1.SetActive (true);
            Ar [1].SetActive (false);
            title [0].SetActive (true);
            settingMngr.BtnClickSnd();
        }

    }

    public void ScissorOpen(){
        if(!isScissorOpen){
            isScissorOpen = true;
            settingMngr.PlayAtOnce (6);
            scissor.SetActive(false);
            EnableObj(scissor,false);
            EnableObj(line1,true);
            Ar[2].SetActive(false);
            line1.GetComponent<Animator>().enabled = true;
            title[1].SetActive(true);
            settingMngr.BtnClickSnd();
        }
    }

    
    void showMarker(){
        Ar[1].SetActive(true);
        EnableObj(marker,true);
    }

    public void startDragPos(GameObject obj){
        curObj  = obj;
        // Records the screen-space start so that endDragPos can measure the swipe in pixels.
        startPos = Input.mousePosition;
    }
    public void dragPos(GameObject obj1){
        obj1.SetActive (true);
        obj1.transform.position = getTouchPosition();
    }
    public void endDragPos(){
        endPos = Input.mousePosition;

        float distance = Vector3.Distance (startPos, endPos);
        print(distance);
        markerD.SetActive (false);
        scissorD.SetActive (false);
        // Swipes of 20 pixels or less are ignored; for example, (100, 200) to (130, 200) is 30 and
        // counts.
        if (distance > 20) {
            curObj.SetActive(false);
            if (lineStep == 0) {
                lineStep = 1;
                high2.SetActive (true);
                line1.SetActive (true);
                settingMngr.PlayAtOnce (2);
            } else if (lineStep == 1) {
                lineStep = 2;
                marker.SetActive (true);
                line2.SetActive (true);
                Ar [2].SetActive (true);
                EnableObj (scissor, true);
                tape.SetActive (true);
                tape2.SetActive (false);
                tapeH.SetActive (false);
                title [0].SetActive (false);
                settingMngr.PlayAtOnce (2);
            } else if (lineStep == 2) {
                // For cuts, lineStep is not advanced here; cutStop advances it 1.667 seconds
                // later, after the cut animation.
                cut1.SetActive (true);
                line1.SetActive (true);
                Invoke ("cutStop", 1.667f);
                cutPart [0].gameObject.SetActive (true);
                settingMngr.PlayParticleSnd (7);
            } else if (lineStep == 3) {
                cut2.SetActive (true);
                line2.SetActive (true);
                Invoke ("cutStop", 1.667f);
                cutPart [1].gameObject.SetActive (true);
                settingMngr.PlayParticleSnd (7);
            }
        }
    }

    void cutStop(){
        // Both cut effects are hidden whichever cut ran; then lineStep 2 moves on to the second
        // line and lineStep 3 finishes the level.
        cutPart [0].gameObject.SetActive (false);
        cutPart [1].gameObject.SetActive (false);
        cut1.SetActive (false);
        cut2.SetActive (false);
        settingMngr.StopSounds ();

        if (lineStep == 2) {
            lineStep = 3;
            EnableObj (line1, false);
            line1.SetActive (false);
            cloth1.SetActive (false);
            cloth1E.SetActive (true);
            cloth1E.GetComponent<Image> ().CrossFadeAlpha (0, 2, true);
            fabricFull.SetActive (false);
            cloth2.SetActive (true);
            cloth3.SetActive (true);
            line2.GetComponent<Animator> ().enabled = true;
            EnableObj (line2, true);
        } else if (lineStep == 3) {
            cloth3.SetActive (false);
            cloth3E.SetActive (true);
            lineStep = 4;
            line2.SetActive (false);
            cloth3E.GetComponent<Image> ().CrossFadeAlpha (0, 2, true);
            EnableObj (line2, false);
            scissor.SetActive (true);
            LevelFinish ();
            title [1].SetActive (false);
        }
    }

    void LevelFinish(){
        flower1.Play();
        flower2.Play();
        moreBtn.SetActive(true);
        dragItems.SetActive(false);
        // Characters 0 and 1 get the first next button, and any other character gets the second.
        if (commonVar.charNo < 2) {
            nextBtn [0].SetActive (true);
        } else {
            nextBtn [1].SetActive (true);
        }
    }

    Vector3 getTouchPosition(){
        // Passes 100 as the screen-point z to ScreenToWorldPoint, so with a perspective camera the
        // point lies 100 units in front of it.
        return myCamera.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,100));
    }
    void EnableObj(GameObject g,bool a){
        // Requires a CanvasGroup on g; turning off blocksRaycasts also stops its children from
        // receiving pointer events.
        g.GetComponent<CanvasGroup>().interactable = a;
        g.GetComponent<CanvasGroup>().blocksRaycasts = a;
    }
}
