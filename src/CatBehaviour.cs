/*
 * Drives a UI cat that walks into a room from one side, walks to tapped floor points, can be
 * dragged and dropped, and reacts to taps with a random angry clip. Start picks the entry side
 * from CommonManager.catScreenPos and the Force flags. EnterRoom walks the cat to centerPos and
 * GetAwayFromRoom walks it back out, and each ends in its UnityEvent. Update reads the mouse every
 * frame and shares the isWalking, isDragging and isDragged flags with the timed Invoke callbacks.
 * On a drop, level-specific checks can park the cat on the toilet, in the tub or on the bed,
 * hiding its own Image until a wake-up call restores it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CatBehaviour : MonoBehaviour
{

    private bool isWalking;
    /// <summary>
    /// Set in Awake to the instance that woke most recently.
    /// </summary>
    public static CatBehaviour Instance;

    public string LevelName = string.Empty;

    private bool isDragging;
    private bool isDragged;
    /// <summary>
    /// Becomes true once the held pointer is above the cat's y; the cat only follows the pointer
    /// after that, and the flag is cleared on drop.
    /// </summary>
    private bool catDragOffset;
    /// <summary>
    /// True while the cat sits on the toilet; it blocks facing changes and TouchCat until
    /// AfterToilet clears it.
    /// </summary>
    private bool OnCloset;
    public bool isStartEnter;
    public bool EnterRight;
    public bool EnterLeft;
    public bool ForceLeft;
    public bool ForceRight;
    public bool isSleeping;
    public bool isBathing;

    public GameObject RightPos;
    public GameObject LeftPos;
    public GameObject centerPos;
    public GameObject tubCat;
    public GameObject tubCatDust;

    private Vector3 curTouchPos;
    private Vector3 FlipPos;
    private Vector3 CatStartPos;

    public float walkSpeed = 20;
    private Camera myCam;
    private GameObject sleepCat;

    /// <summary>
    /// Animation names by index; indices 9 to 11 are the anger clips TouchCat picks at random, and
    /// catTouchDelay lines up with them.
    /// </summary>
    private string[] catAnim = new string[12] { "null", "Walking", "WalkingTired", "Idle", "IdleTired", "AngryTouch", "DragLift", "DragDrop", "ToiletSit", "Angry1", "Angry2", "Angry3" };
    /// <summary>
    /// Seconds to wait before returning to idle after anger clip 9, 10 or 11, read at index an - 9.
    /// </summary>
    private float[] catTouchDelay = new float[3] { 1.444f, 2.556f, 1.0f };
    public bool isWalkable = true;
    public bool isDraggable = true;
    public UnityEvent OnEntryWalkComplete;
    public UnityEvent OnExitRoom;

    private SettingsManager settingsMngr;

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // Both lookups go by scene object name and throw if the object is missing or lacks the
        // component.
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        myCam = GameObject.Find("Main Camera").GetComponent<Camera>();
        this.gameObject.Play(catAnim[3], true);
        // Captured before resetRoomSetup moves the markers; in the Bathroom the pre-reset
        // centerPos is used instead, and AfterToilet returns the cat here.
        CatStartPos = this.gameObject.transform.position;
        if (LevelName == "Bathroom")
        {
            CatStartPos = centerPos.transform.position;
        }
        resetRoomSetup();
        // "left" enters from the left and "right" from the right unless a Force flag overrides,
        // with ForceLeft checked first; "center" only turns off the entry walk, and only in the
        // Bathroom.
        if (CommonManager.catScreenPos == "center")
        {
            if (LevelName == "Bathroom")
            {
                isStartEnter = false;
            }

        }
        else if (CommonManager.catScreenPos == "left")
        {
            if (ForceLeft)
            {
                EnterLeft = true;
                EnterRight = false;
            }
            else if (ForceRight)
            {
                EnterRight = true;
                EnterLeft = false;
            }
            else
            {
                EnterLeft = true;
                EnterRight = false;
            }

        }
        else if (CommonManager.catScreenPos == "right")
        {
            if (ForceLeft)
            {
                EnterLeft = true;
                EnterRight = false;
            }
            else if (ForceRight)
            {
                EnterRight = true;
                EnterLeft = false;
            }
            else
            {

                EnterLeft = false;
                EnterRight = true;
            }

        }

        // The cat is placed at RightPos first even when entering from the left; EnterRoom
        // repositions it by the Enter flags 0.5 seconds later.
        if (isStartEnter)
        {
            this.transform.position = RightPos.transform.position;
            Invoke("EnterRoom", 0.5f);
        }
        else if (LevelName == "Bathroom")
        {
            this.transform.position = centerPos.transform.position;
        }
    }

    /// <summary>
    /// Moves the three markers onto the cat's current y and z while keeping each marker's own x.
    /// Example: cat at (0, -3, 100) and RightPos at (8, 1, 0) leaves RightPos at (8, -3, 100), so
    /// walks between markers stay on one horizontal line.
    /// </summary>
    void resetRoomSetup()
    {
        Vector3 resetCatPos = this.transform.position;
        resetCatPos.x = centerPos.transform.position.x;
        centerPos.transform.position = resetCatPos;
        resetCatPos.x = RightPos.transform.position.x;
        RightPos.transform.position = resetCatPos;
        resetCatPos.x = LeftPos.transform.position.x;
        LeftPos.transform.position = resetCatPos;
    }

    public void EnterCat()
    {
        Invoke("EnterRoom", 0.5f);
    }

    //**Center position of the Cat Entry 
    public void EnterRoom()
    {
        print("Cat Enter");
        //**Window Cat Entry Right Right Translate Left
        if (EnterRight)      
        {
            // Snaps to the side marker's x at the cat's current height, then calls moveTo toward
            // centerPos, passing stopEnterWalking by name.
            isWalking = true;

            Vector3 y = RightPos.transform.position;
            y.y = this.transform.position.y;
            y.z = this.transform.position.z;
            this.transform.position = y;

            this.gameObject.moveTo(this.gameObject, centerPos, 3, this.gameObject, "stopEnterWalking");
            flipCat(centerPos.transform.position);
            this.gameObject.Play(catAnim[1], true);
        }
        //**Window Cat Entry Right Left Translate Right
        else if (EnterLeft)      
        {
            isWalking = true;

            Vector3 y = LeftPos.transform.position;
            y.y = this.transform.position.y;
            y.z = this.transform.position.z;
            this.transform.position = y;

            this.gameObject.moveTo(this.gameObject, centerPos, 3, this.gameObject, "stopEnterWalking");
            flipCat(centerPos.transform.position);
            this.gameObject.Play(catAnim[1], true);

        }
        // Runs even when neither Enter flag is set, so a hidden cat becomes visible where it
        // stands.
        this.transform.GetComponent<Image>().enabled = true;
    }
  
    void stopEnterWalking()
    {
        this.gameObject.Play(catAnim[3], true);
        CommonManager.catScreenPos = "center";
        isWalking = false;
        // GetPersistentEventCount counts only listeners assigned in the Inspector, so listeners
        // added at runtime with AddListener are not invoked through this check.
        if (OnEntryWalkComplete.GetPersistentEventCount() > 0)
        {
            OnEntryWalkComplete.Invoke();
        }
    }
    
    /// <summary>
    /// Walks from centerPos out to the side the cat came in from, and left wins when both sides are
    /// flagged; ExitRoom is passed by name to moveTo.
    /// </summary>
    public void GetAwayFromRoom()
    {
        if (EnterLeft || ForceLeft)
        {
            isWalking = true;
            this.gameObject.moveTo(this.gameObject, centerPos, LeftPos, 3, this.gameObject, "ExitRoom");
            flipCat(LeftPos.transform.position);
            this.gameObject.Play(catAnim[1], true);
        }
        else if (EnterRight || ForceRight)
        {
            isWalking = true;
            this.gameObject.moveTo(this.gameObject, centerPos, RightPos, 3, this.gameObject, "ExitRoom");
            flipCat(RightPos.transform.position);
            this.gameObject.Play(catAnim[1], true);
        }
    }
    
    void ExitRoom()
    {
        isWalking = false;
        if (OnExitRoom.GetPersistentEventCount() > 0)
        {
            OnExitRoom.Invoke();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While the cat sleeps all input is ignored; wokeUpCat is where this flag is cleared.
        if (!isSleeping)
        {
            if (Input.GetMouseButtonDown(0) && isWalkable)
            {
                if (!isWalking && !OnCloset)
                {
                    // CancelInvoke stops every pending Invoke on this component, including the
                    // delayed returns to idle and the entry walk.
                    CancelInvoke();
                    FlipPos = myCam.ScreenToWorldPoint(Input.mousePosition);
                    FlipPos.y = this.transform.position.y;
                    FlipPos.z = 100;
                    flipCat(FlipPos);
                }

                // A zero-direction raycast returns the 2D collider under the pointer, and its
                // object name decides between walking and starting a drag.
                RaycastHit2D hit = Physics2D.Raycast((Vector2)myCam.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider != null)
                {
                    if (hit.collider.name == "Floor")
                    {
                        CancelInvoke();
                        curTouchPos = myCam.ScreenToWorldPoint(Input.mousePosition);
                        // The target keeps the cat's own y so that the walk stays horizontal.
                        curTouchPos.y = this.transform.position.y;
                        curTouchPos.z = 100;
                        isWalking = true;
                        this.gameObject.Play(catAnim[1], true);
                        flipCat(curTouchPos);
                    }
                    else if (hit.collider.name == "Cat")
                    {
                        CancelInvoke();
                        curTouchPos = myCam.ScreenToWorldPoint(Input.mousePosition);
                        curTouchPos.z = 100;

                        print(curTouchPos + " / " + this.transform.position);
                        isDragging = true;
                        isWalking = false;
                    }

                }

            }

            // Dragging needs two things: the press began on the Cat collider, and the pointer has
            // since been above the cat's y. On the first frame the cat moves, DragLift and a sound
            // play once.
            if (isDraggable && Input.GetMouseButton(0))
            {
                if (myCam.ScreenToWorldPoint(Input.mousePosition).y > this.transform.position.y && !catDragOffset)
                {
                    catDragOffset = true;
                }

                if (isDragging && catDragOffset)
                {
                    Vector3 curPos = myCam.ScreenToWorldPoint(Input.mousePosition);
                    curPos.z = 100;
                    this.gameObject.transform.position = curPos;

                    if (!isDragged)
                    {
                        isDragged = true;
                        this.gameObject.Play(catAnim[6], true);
                        settingsMngr.PlayAtOnce(15);
                    }

                }

            }

            // Only releases after the cat has actually followed the pointer are handled as drops.
            if (Input.GetMouseButtonUp(0) && isDragging && isDragged)
            {
                isDragging = false;
                this.gameObject.Play(catAnim[7], true);
                Invoke("DropToIdle", 0.5f);
                isDragged = false;
                catDragOffset = false;
                if (LevelName == "Bathroom")
                {
                    checkToiletPlacing();
                }
                else if (LevelName == "Bedroom")
                {
                    checkBed();
                }
            }

            // Update's own walking is skipped while an iTween component is attached to the cat.
            if (isWalking && GetComponent<iTween>() == null)
            {
                // LerpUnclamped with t = walkSpeed * deltaTime covers that fraction of the
                // remaining gap each frame. At 20 and 60 fps t is about 0.33, so walking from x 0
                // to 6 passes 2, then 3.33. The walk ends once both x values round to the same
                // integer, for example 5.4 and 5.2.
                this.transform.position = Vector3.LerpUnclamped(this.transform.position, curTouchPos, walkSpeed * Time.deltaTime);
                if (Mathf.RoundToInt(this.transform.position.x) == Mathf.RoundToInt(curTouchPos.x))
                {
                    isWalking = false;
                    this.gameObject.Play(catAnim[3], true);
                }
            }
        }

    }

    //**Logic Called to flip the cat 
    void flipCat(Vector3 targetPos)
    {
        // Faces right (scale x 1) only when the target is strictly to the right, otherwise left;
        // for example, cat x 2 and target x 2 gives -1.
        if (this.transform.position.x < targetPos.x) {
            this.transform.localScale = new Vector3(1, 1, 1);
        }
        else{
            this.transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    ///**Fn Called from Cat Drap Logic To Reset the cat to idle after 0.5f
    void DropToIdle()
    {
        CancelInvoke();
        this.gameObject.Play(catAnim[3], true);;
        isDragged = false;
    }

    public void TouchCat()
    {
        // Ignored during a drag and while the cat is on the toilet.
        if (!isDragged && !OnCloset)
        {
            SettingsManager.Instance.PlayAtOnce(14);
            isWalking = false;
            isDragged = false;
            isDragging = false;
            // The int overload excludes the upper bound, so an is 9, 10 or 11; for example, 10
            // plays Angry2 and returns to idle after catTouchDelay[1], 2.556 seconds.
            int an = Random.Range(9, 12);
            print(an);
            this.gameObject.Play(catAnim[an], true);
            Invoke("TouchAngerToIdle", catTouchDelay[an - 9]);
            settingsMngr.PlayAtOnce(Random.Range(10, 13));
        }
    }
  
    void TouchAngerToIdle()
    {
        CancelInvoke();
        this.gameObject.Play(catAnim[3], true);
    }

    //**Called From Cat Drag End
    void checkToiletPlacing()
    {
        // Distances are in world units. Within 2 of ToiletSeat the cat snaps onto it, and its
        // physics and collider are turned off so it stays put for the 3.917 second ToiletSit wait.
        float distance = Vector2.Distance(GameObject.Find("ToiletSeat").transform.position, this.transform.position);
        print("DD " + distance);
        if (distance < 2)
        {
            this.gameObject.transform.position = GameObject.Find("ToiletSeat").transform.position;
            OnCloset = true;
            this.gameObject.Play(catAnim[8], true);
            CancelInvoke();
            this.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
            this.gameObject.GetComponent<Rigidbody2D>().simulated = false;
            this.gameObject.GetComponent<CapsuleCollider2D>().enabled = false;
            this.transform.localScale = new Vector3(1, 1, 1);
            Invoke("AfterToilet", 3.917f);
        }
        else
        {
            // Otherwise, within 2 of tubCat, the separate tub object is shown and the cat's own
            // Image is hidden; wokeUpCatFromBath or AfterToilet reverses this.
            distance = Vector2.Distance(tubCat.transform.position, transform.position);
            if (distance < 2)
            {
                tubCat.SetActive(true);
                tubCatDust.setAlpha(0);
                this.transform.GetComponent<Image>().enabled = false;
                isBathing = true;
            }
        }
    }


    void AfterToilet()
    {
        if (tubCat != null)
        {
            tubCat.SetActive(false);
        }
        isBathing = false;
        OnCloset = false;
        this.gameObject.Play(catAnim[3], true);
        // Returns the cat to the position captured in Start rather than where it was dropped.
        this.transform.position = CatStartPos;
        this.gameObject.SetActive(true);
        this.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
        this.gameObject.GetComponent<Rigidbody2D>().simulated = true;
        this.gameObject.GetComponent<CapsuleCollider2D>().enabled = true;
    }

    void checkBed()
    {
        // The bed target is looked up by name on every drop; within 3 units the bed sprite
        // replaces the cat's Image, and isSleeping freezes Update's input handling.
        sleepCat = GameObject.Find("Cat On Bed");
        float distance = Vector2.Distance(sleepCat.transform.position, this.transform.position);
        if (distance < 3 && !isSleeping)
        {
            sleepCat.GetComponent<Image>().enabled = true;
            this.transform.GetComponent<Image>().enabled = false;
            isSleeping = true;

        }
    }

    /// <summary>
    /// n == 1 shows the bed cat's first child, but only while it is visibly sleeping; any other n
    /// hides that child while sleeping.
    /// </summary>
    public void windowCloseCheck(int n)
    {
        if (n == 1)
        {
            if (isSleeping && sleepCat != null && sleepCat.GetComponent<Image>().enabled)
            {
                sleepCat.transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        else
        {
            if (isSleeping && sleepCat != null)
            {
                sleepCat.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

    }

    public void wokeUpCat()
    {
        if (isSleeping)
        {
            sleepCat.GetComponent<Image>().enabled = false;
            this.transform.GetComponent<Image>().enabled = true;
            isSleeping = false;
        }
    }

    public void wokeUpCatFromBath()
    {
        if (isBathing)
        {
            tubCat.SetActive(false);
            this.transform.GetComponent<Image>().enabled = true;
            isBathing = false;
        }
    }

    /// <summary>
    /// Stores the side for the next Start to read; Start checks for "left", "right" and "center".
    /// </summary>
    public void SetEntryPoint(string str)
    {
        CommonManager.catScreenPos = str;
    }
}
