/*
 * Runs a river-crossing jump game in which taps are counted into single or double jumps. Each jump
 * kicks the player upward, spawns new log or crocodile platforms ahead, and starts scrolling the
 * platform parent and river tiles left by a fixed distance. Update carries that scroll over
 * several frames, then drops platforms that have left the screen and wraps river tiles forward.
 * Landing is reported through PlayerGrounded, which scores the jump. Falling below the bottom
 * screen edge while airborne costs a life and rebuilds the level through Restart, ClearSetup and
 * Startup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RiverJump : MonoBehaviour
{
    public Text timerTxt, timerTxt1;
    public Rigidbody2D playerRig;
    public GameObject player;
    
    public GameObject dummy, woodObj, crocodileObj;
    public GameObject woodP, woodPPos;
    public GameObject idleCat, jumpCat;
    
    /// <summary>
    /// barders needs at least five entries. Start places them at the screen's bottom-left,
    /// bottom-right, top-right, top-left and centre in world space, and index 0 serves as both the
    /// left and the bottom limit. riverBorderRs is paired with rivers by index.
    /// </summary>
    public GameObject[] barders, rivers, riverPoses, riverBorderRs;

    public List<GameObject> woodList = new List<GameObject>();
    bool isBGMoving, isClicked, isGrounded, isGameover, isTimeout;
    bool isSingleJump, isDoubleJump;

    /// <summary>
    /// prevWood and curWood use 1 for a log and 0 for a crocodile or a skipped slot. tapCount
    /// collects the taps made inside the 0.2 second window.
    /// </summary>
    int curWood, prevWood = 1, sec, maxSec = 660, tapCount;

    float playerHalfH, riverW, riverH, woodWidth, crocodileWidth, woodHalfWidth, woodGap;

    float moveVal, speed;

    Vector3 JumpNewPos, playerStartPos, woodPStartPos;

    GameObject tempObj, curPlatform;
    Vector3[] barderPoses, riverStartPoses, riverNewPoses;
    bool isDouble;

    float totalGap;

    // Start is called before the first frame update
    void Start()
    {
        riverW = rivers[0].GetComponent<SpriteRenderer>().bounds.size.x;
        riverH = rivers[0].GetComponent<SpriteRenderer>().bounds.size.y;

        playerHalfH = player.GetComponent<SpriteRenderer>().bounds.size.y / 2;

        woodWidth = woodObj.GetComponent<SpriteRenderer>().bounds.size.x;
        crocodileWidth = crocodileObj.GetComponent<SpriteRenderer>().bounds.size.x;

        woodHalfWidth = woodObj.GetComponent<SpriteRenderer>().bounds.size.x / 2;
        // Platforms are spaced one width plus a quarter apart, so a 2-unit log gives a step of 2.5
        // units.
        woodGap = woodWidth / 4;
        
        playerStartPos = player.transform.position;
        woodPStartPos = woodP.transform.position;

        riverStartPoses = new Vector3[rivers.Length];
        riverNewPoses = new Vector3[rivers.Length];

        for (int i = 0; i < riverStartPoses.Length; i++)
        {
            riverStartPoses[i] = rivers[i].transform.position;
        }
        
        barderPoses = new Vector3[barders.Length];

        barderPoses[0] = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        barderPoses[1] = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
        barderPoses[2] = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        barderPoses[3] = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0));
        barderPoses[4] = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0));

        barders[0].transform.position = barderPoses[0];
        barders[1].transform.position = barderPoses[1];
        barders[2].transform.position = barderPoses[2];
        barders[3].transform.position = barderPoses[3];
        barders[4].transform.position = barderPoses[4];

        Startup();
    }

    void Timer() {
        sec--;

        if(sec <= 0)
            isTimeout = true;

        timerTxt.text = sec + "";
    }

    void Startup() {
        idleCat.SetActive(true);
        jumpCat.SetActive(false);

        woodP.transform.position = woodPStartPos;

        // The spawn cursor restarts at the template log's position, so GenerateWood places the
        // first new log one step to its right.
        dummy.transform.position = woodObj.transform.position;

        player.transform.position = playerStartPos;
        player.SetActive(true);

        for (int i = 0; i < rivers.Length; i++)
        {
            rivers[i].transform.position = riverStartPoses[i];
        }

        isGameover = false;

        GenerateWood(7);

        sec = maxSec;
        CancelInvoke();
    }

    // Update is called once per frame
    void Update()
    {
        TapCheck();

        if (isBGMoving) {
            // isClicked acts as a latch, so the scroll targets are computed only once per jump, on
            // the first frame of the move, from the positions at that moment.
            if (!isClicked) {
                isClicked = true;

                JumpNewPos = woodP.transform.position;

                for (int i = 0; i < rivers.Length; i++)
                {
                    riverNewPoses[i] = rivers[i].transform.position;

                    riverNewPoses[i].x -= moveVal;
                }

                JumpNewPos.x -= moveVal;
            }
            
            // The move ends once the parent reaches its target. A single jump shifts 2.94 units at
            // 4.5 per second, about 0.65 s, and a double jump shifts 5.87 units at 6 per second,
            // about 0.98 s.
            if (woodP.transform.position.x > JumpNewPos.x) {
                woodP.transform.position = Vector3.MoveTowards(woodP.transform.position, JumpNewPos, speed * Time.deltaTime);

                for (int i = 0; i < rivers.Length; i++)
                {
                    rivers[i].transform.position = Vector3.MoveTowards(rivers[i].transform.position, riverNewPoses[i], speed * Time.deltaTime);
                }
            }
            else {
                isBGMoving = false;
                isClicked = false;

                WoodBorderCheck();
                RiverEndCheck();
            }
        }

        PlayerBorderCheck();
    }

    void PlayerBorderCheck() {
        if (!isGrounded && !isGameover) {
            // The player counts as fallen in when its bottom edge drops below the height of the
            // bottom-left corner; this is checked only while airborne.
            if (player.transform.position.y - playerHalfH < barders[0].transform.position.y) {
                isGameover = true;
                print("GO");

                Restart();
                TopPanelUI.Instance.vibrate();
                TopPanelUI.Instance.RemoveLife(1);
            }
        }
    }

    void Restart() {
        ClearSetup();

        Startup();
    }

    void ClearSetup() {
        for (int i = 0; i < woodList.Count; i++)
        {
            Destroy(woodList[i]);
        }

        woodList.Clear();
    }

    void WoodBorderCheck() {
        for (int i = 0; i < woodList.Count; i++)
        {
            // A platform is removed once its right edge passes the left screen edge. The i-- keeps
            // the loop from skipping the element that moves into slot i after RemoveAt.
            if (woodList[i].transform.position.x + woodHalfWidth < barders[0].transform.position.x) {
                Destroy(woodList[i]);
                woodList.RemoveAt(i);
                i--;
            }
        }
    }

    void TapCheck() {
        if (!isGameover && !isTimeout && Input.GetMouseButtonUp(0)) {
            tapActionMethod();
        }
    }
    
    void tapActionMethod()
    {
        // Taps past the second inside a window are ignored. The first tap schedules TapCheck1 0.2
        // s later, which reads the count: one tap gives a single jump and two taps give a double
        // jump.
        if (tapCount >= 2)
        {
            return;
        }
        else
        {
            if (tapCount <= 0)
                Invoke("TapCheck1", 0.2f);

            tapCount++;
        }
    }
    
    void TapCheck1()
    {
        switch (tapCount)
        {
            case 1:
                Debug.Log("single tap");

                SingleJump();
                break;
            case 2:
                Debug.Log("Double tap");

                DoubleJump();
                break;
        }

        tapCount = 0;
    }
    
    public void SingleJump()
    {
        if (isGrounded) {
            // Force and scroll distance together define the jump: a force of 350 with 2.94 units
            // for a single jump, or 500 with 5.87 units for a double jump. One or two platforms
            // are added to match.
            moveVal = 2.94f;
            speed = 4.5f;

            MoveBG(350);

            GenerateWood(1);

            isSingleJump = true;

            idleCat.SetActive(false);
            jumpCat.SetActive(true);
            SettingsManager.Instance.JumpSnd();
        }
    }
    
    public void DoubleJump()
    {
        if (isGrounded) {
            moveVal = 5.87f;
            speed = 6;

            MoveBG(500);

            GenerateWood(2);

            isDoubleJump = true;

            idleCat.SetActive(false);
            jumpCat.SetActive(true);
            SettingsManager.Instance.JumpSnd();
        }
    }

    /// <summary>
    /// Called from outside when the player lands. It scores 1 for a single jump and 2 for a double
    /// jump, then clears the jump flags and stops any scroll still running.
    /// </summary>
    public void PlayerGrounded() {
        print("Grounded");

        if(isSingleJump)
            TopPanelUI.Instance.updateScore(1);
        else if(isDoubleJump)
            TopPanelUI.Instance.updateScore(2);

        isSingleJump = false;
        isDoubleJump = false;

        isGrounded = true;
        isBGMoving = false;
        isClicked = false;

        idleCat.SetActive(true);
        jumpCat.SetActive(false);
    }

    void MoveBG(float force) {
        playerRig.AddForce(new Vector2(0, force));
        isGrounded = false;
        isBGMoving = true;

        Invoke("ResetDoube", 0.3f);
    }

    void ResetDoube()
    {
        isDouble = false;
    }

    void RiverEndCheck() {
        for (int i = 0; i < riverBorderRs.Length; i++)
        {
            // A river tile whose right-edge marker has passed the left screen edge jumps ahead by
            // two tile widths.
            if (riverBorderRs[i].transform.position.x < barders[0].transform.position.x)
                rivers[i].transform.position = new Vector3(rivers[i].transform.position.x + riverW * 2, rivers[i].transform.position.y, rivers[i].transform.position.z);
        }
    }

    /// <summary>
    /// Each pass advances dummy by one step and spawns a platform there under woodP. An empty list
    /// or a preceding crocodile always yields a log, while after a log a crocodile or a log is
    /// picked with even odds.
    /// </summary>
    public void GenerateWood(int count) {

        for (int i = 0; i < count; i++) {
            int rand;

            if (woodList.Count > 0)
            {
                if (prevWood == 1)
                {
                    rand = Random.Range(0, 2);
                    if (rand == 0)
                    {
                        totalGap = woodWidth + woodGap;
                        curPlatform = woodObj;
                        curWood = 1;
                    }
                    else
                    {
                        totalGap = woodWidth + woodGap;
                        curPlatform = crocodileObj;
                        curWood = 0;
                    }
                }
                else if (prevWood == 0)
                {
                    totalGap = woodWidth + woodGap;
                    curPlatform = woodObj;
                    curWood = 1;
                }
            }
            else {
                totalGap = woodWidth + woodGap;
                curPlatform = woodObj;
                curWood = 1;
            }

            dummy.transform.position = new Vector3(dummy.transform.position.x + totalGap, dummy.transform.position.y, 0);

            tempObj = CommonManager.CreateGameObject(curPlatform, dummy.transform.position, woodP.transform, 100);
            tempObj.transform.localScale = new Vector3(1, 1, 1);

            if (curWood == 1) {
                // Range(0, 3) returns 0, 1 or 2, so a log shows its first child one time in three.
                rand = Random.Range(0, 3);
                if (rand == 1)
                    tempObj.transform.GetChild(0).gameObject.SetActive(true);
            }

            // Once more than five platforms exist, a log that follows a log is dropped half the
            // time, which leaves a gap. Setting curWood to 0 then forces the next platform to be a
            // log.
            if (woodList.Count > 5 && prevWood == 1 && curWood == 1) {
                rand = Random.Range(0, 2);
                if (rand == 0) {
                    curWood = 0;
                    Destroy(tempObj);
                }
                else {
                    woodList.Add(tempObj);
                }
            }
            else {
                woodList.Add(tempObj);
            }

            prevWood = curWood;
        }
    }
}
