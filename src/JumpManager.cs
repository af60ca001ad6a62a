/*
 * Runs the endless climbing game. Start measures sprite sizes, pins five border markers to the
 * screen corners and centre in world space, and splits the usable width into five platform columns
 * before seeding the first clouds and platforms. Every frame it scrolls the camera while a climb
 * is under way, wraps the player sideways, removes platforms that have dropped below the bottom
 * border and moves sky tiles up ahead of the view. When the player passes the centre marker, a 0.7
 * s scroll starts, one cloud and one platform are added and the score rises. Falling below the
 * bottom clears everything and runs Startup again. The fields cloudStartPos, platformStartPos and
 * prevP carry over between generate calls, so each new item stacks above the one before it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JumpManager : MonoBehaviour
{
    public Transform[] pps;
    public GameObject myCamera;
    public GameObject player;
    public GameObject cloud;
    public GameObject cloudP;
    public GameObject platformP;
    public GameObject barderP;
    public Text scoreTxt;
    public Vector3 platformFirstPos;
    public bool isCameraMove;
    public bool isGameover;
    public GameObject[] platformObjs;
    public GameObject[] barders;
    public GameObject[] skys;
    public GameObject[] skyTops;
    public float[] screenXPoints;
    public Sprite[] cloudSprs;
    /// <summary>
    /// Every platform spawned by GeneratePlatform is added here; PlatformBorderCheck and ClearSetup
    /// are the only places that destroy them.
    /// </summary>
    public List<ColliderActivator> platformList = new List<ColliderActivator>();
    public List<GameObject> cloudList = new List<GameObject>();
    private int score;
    private float skyW, skyH;
    private float playerW, playerH;
    private float platformHalfWidth;
    private Vector3 cloudStartPos;
    private Vector3 platformStartPos;
    private Vector3 playerStartPos;
    private Vector3 cameraStartPos;
    private GameObject tempObj;
    private GameObject curPlatform;
    private Vector3[] barderPoses;
    private Vector3[] skyStartPoses;
    private float randX;
    private float randY;
    private float cloudRangeX1, cloudRangeX2;
    /// <summary>
    /// Column index (0–4) of the last platform placed. It starts at the int default of 0, so the
    /// first platform ever goes in column 1.
    /// </summary>
    private int prevP;
    private int curP;
    private int ran1;
    
    // Use this for initialization
    void Start ()
    {
        // Sizes are taken from the renderers' world bounds, so they include any scale already on
        // those objects.
        skyW = skys[0].GetComponent<SpriteRenderer>().bounds.size.x;
        skyH = skys[0].GetComponent<SpriteRenderer>().bounds.size.y;
        playerW = player.GetComponent<SpriteRenderer>().bounds.size.x;
        playerH = player.GetComponent<SpriteRenderer>().bounds.size.y;
        platformHalfWidth = platformObjs[0].GetComponent<SpriteRenderer>().bounds.size.x / 2;

        // barders needs at least five entries. The order is bottom-left, bottom-right, top-right,
        // top-left, then the screen centre, and later checks rely on it: index 0 is the bottom and
        // left edge, 1 the right edge, 4 the centre height.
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

        skyStartPoses = new Vector3[skys.Length];
        for (int i = 0; i < skyStartPoses.Length; i++)
        {
            skyStartPoses[i] = skys[i].transform.position;
        }
        playerStartPos = player.transform.position;
        cameraStartPos = myCamera.transform.position;

        // Clouds are centred anywhere from half a cloud width left of the left edge to half a
        // cloud width left of the right edge.
        cloudRangeX1 = barders[0].transform.position.x - cloud.GetComponent<SpriteRenderer>().bounds.size.x / 2;
        cloudRangeX2 = barders[1].transform.position.x - cloud.GetComponent<SpriteRenderer>().bounds.size.x / 2;

        // Six boundaries split the span between the left edge plus half a platform and the right
        // edge minus half a platform into five equal columns, so a platform centred in any column
        // stays fully on screen. Example: edges at -5 and 5 with a half width of 1 give -4, -2.4,
        // -0.8, 0.8, 2.4, 4.
        screenXPoints = new float[6];
        screenXPoints[0] = barders[0].transform.position.x + platformHalfWidth;
        screenXPoints[5] = barders[1].transform.position.x - platformHalfWidth;
        float temp = (screenXPoints[5] - screenXPoints[0]) / 5;
        screenXPoints[1] = screenXPoints[0] + temp;
        screenXPoints[2] = screenXPoints[1] + temp;
        screenXPoints[3] = screenXPoints[2] + temp;
        screenXPoints[4] = screenXPoints[3] + temp;
        // Only the first five boundaries are copied into pps, at y 0, so pps must hold at least
        // five transforms.
        for(int i=0;i<5;i++)
        {
            pps[i].position = new Vector3(screenXPoints[i], 0, 0);
        }
        Startup();
    }

    /// <summary>
    /// Puts the generation cursors, the player, the camera, barderP and the sky tiles back at their
    /// captured start positions, then seeds five clouds and five platforms. prevP is not reset, so
    /// the first column follows on from the previous round.
    /// </summary>
    private void Startup()
    {
        cloudStartPos = Vector3.zero;
        platformStartPos = platformFirstPos;
        barderP.transform.position = Vector3.zero;

        player.transform.position = playerStartPos;
        myCamera.transform.position = cameraStartPos;
        for (int i = 0; i < skyStartPoses.Length; i++)
        {
            skys[i].transform.position = skyStartPoses[i];
        }

        GenerateCloud(5);
        GeneratePlatform(5);
        isGameover = false;
        print("Startup");
    }

    // Update is called once per frame
    void Update ()
    {
		// The scroll is applied before the checks, so borders are tested against this frame's
		// camera movement.
		if(isCameraMove)
        {
            StartCamereMove();
        }
        PlayerBorderCheck();
        PlatformBorderCheck();
        SkyTopCheck();
    }

    private void UpdateScore()
    {
        // The on-screen text goes up by 10 for each climb, while TopPanelUI gets 1. Startup does
        // not reset score.
        score += 10;
        scoreTxt.text = string.Empty + score;
        TopPanelUI.Instance.updateScore(1);

    }

    private void PlatformBorderCheck()
    {
        for (int i = 0; i < platformList.Count; i++)
        {
            // A platform is removed only once its top edge (centre plus
            // ColliderActivator.halfHeight) is under the bottom border, so partly visible
            // platforms stay.
            if (platformList[i].gameObject.transform.position.y + platformList[i].halfHeight < barders[0].transform.position.y)
            {
                Destroy(platformList[i].gameObject);
                platformList.RemoveAt(i);
                i--;
            }
        }
    }

    private void SkyTopCheck()
    {
        // skyTops[i] is the marker for skys[i], so skys must be at least as long as skyTops. When
        // the marker falls below the bottom border, the tile jumps up by 1.9 tile heights; for
        // example, a height of 10 moves it 19 units.
        for (int i = 0; i < skyTops.Length; i++)
        {
            if(skyTops[i].transform.position.y < barders[0].transform.position.y)
            {
                skys[i].transform.position = new Vector3(skys[i].transform.position.x, skys[i].transform.position.y + skyH * 1.9f, skys[i].transform.position.z);
            }
        }
    }

    private void PlayerBorderCheck()
    {
        // The cases form an else-if chain, so only one can happen per frame. The player wraps only
        // once the whole sprite is past an edge, and lands on the opposite border's x.
        if (player.transform.position.x + playerW / 2 < barders[0].transform.position.x)
        {
            player.transform.position = new Vector3(barders[1].transform.position.x, player.transform.position.y, player.transform.position.z);
        }
        else if (player.transform.position.x - playerW / 2 > barders[1].transform.position.x)
        {
            player.transform.position = new Vector3(barders[0].transform.position.x, player.transform.position.y, player.transform.position.z);
        }
        else if (player.transform.position.y > barders[4].transform.position.y)
        {
            // The isCameraMove guard stops one climb from scoring or spawning again on every frame
            // that the player stays above the centre.
            if (!isCameraMove)
            {
                isCameraMove = true;
                GenerateCloud(1);
                GeneratePlatform(1);
                // Cancels any pending StopCameraMove so the new scroll runs a full 0.7 s. At 2.5
                // units per second that moves the camera about 1.75 units.
                CancelInvoke();
                Invoke("StopCameraMove", 0.7f);
                UpdateScore();
            }
        }
        else if (player.transform.position.y + playerH / 2 < barders[0].transform.position.y && !isGameover)
        {
            GameEnd();
        }
    }

    private void GameEnd()
    {
        // Restart calls Startup, which sets isGameover back to false, so the flag is true only
        // while the reset is running.
        isGameover = true;
        Restart();
    }

    private void Restart()
    {
        ClearSetup();
        Startup();

        TopPanelUI.Instance.RemoveLife(1);
    }

    private void ClearSetup()
    {
        // Destroy takes effect at the end of the frame. The lists are cleared only after every
        // object has been queued for destruction.
        for(int i=0;i< platformList.Count;i++)
        {
            Destroy(platformList[i].gameObject);
        }
        for(int i=0;i< cloudList.Count;i++)
        {
            Destroy(cloudList[i]);
        }
        cloudList.Clear();
        platformList.Clear();
    }

    private void StartCamereMove()
    {
        // barderP moves at the same 2.5 units per second as the camera.
        myCamera.transform.Translate(Vector3.up * Time.deltaTime * 2.5f);
        barderP.transform.Translate(Vector3.up * Time.deltaTime * 2.5f);
    }

    public void StopCameraMove()
    {
        isCameraMove = false;
    }

    public void GenerateCloud(int count)
    {
        for (int i = 0; i < count; i++)
        {
            randX = Random.Range(cloudRangeX1, cloudRangeX2);
            randY = Random.Range(1.5f, 2.5f);
            // Each cloud is placed 1.5 to 2.5 units above the previous one, so the y values keep
            // rising across calls until Startup sets cloudStartPos back to zero.
            cloudStartPos = new Vector3(randX, cloudStartPos.y + randY, cloudStartPos.z);
            tempObj = CommonManager.CreateGameObject(cloud, cloudStartPos, cloudP.transform, 100);

            // An even roll from 0–9 gives a plain uniform scale of 0.4–1. An odd roll gives a
            // negative x scale with positive y and z, so the cloud is mirrored horizontally at the
            // same size.
            int ranInt = Random.Range(0, 10);
            float ranScale = Random.Range(0.4f, 1);
            if (ranInt % 2 == 0)
            {
                ranScale *= 1;
                tempObj.transform.localScale = new Vector3(ranScale, ranScale, ranScale);
            }
            else
            {
                ranScale *= -1;
                tempObj.transform.localScale = new Vector3(ranScale, -ranScale, -ranScale);
            }

            ranInt = Random.Range(0, cloudSprs.Length);
            tempObj.GetComponent<SpriteRenderer>().sprite = cloudSprs[ranInt];
            cloudList.Add(tempObj);
        }
    }

    public void GeneratePlatform(int count)
    {
        for (int i = 0; i < count; i++)
        {
            //x
            if (prevP == 0)
            {
                curP = 1;
            }
            else if (prevP == 1)
            {
                ran1 = Random.Range(0, 2);
                if (ran1 == 0)
                {
                    curP = 0;
                }
                else
                {
                    curP = 2;
                }
            }
            else if (prevP == 2)
            {
                ran1 = Random.Range(0, 2);
                if (ran1 == 0)
                {
                    curP = 1;
                }
                else
                {
                    curP = 3;
                }
            }
            else if (prevP == 3)
            {
                ran1 = Random.Range(0, 2);
                if (ran1 == 0)
                {
                    curP = 2;
                }
                else
                {
                    curP = 4;
                }
            }
            else if (prevP == 4)
            {
                curP = 3;
            }
            if (curP == 0)
            {
                randX = Random.Range(screenXPoints[0], screenXPoints[1]);
            }
            else if (curP == 1)
            {
                randX = Random.Range(screenXPoints[1], screenXPoints[2]);
            }
            else if (curP == 2)
            {
                randX = Random.Range(screenXPoints[2], screenXPoints[3]);
            }
            else if (curP == 3)
            {
                randX = Random.Range(screenXPoints[3], screenXPoints[4]);
            }
            else if (curP == 4)
            {
                randX = Random.Range(screenXPoints[4], screenXPoints[5]);
            }
            prevP = curP;
            print(prevP);
            //y
            randY = Random.Range(1.5f, 2.5f);
            // Like clouds, each platform is placed 1.5 to 2.5 units above the previous one.
            platformStartPos = new Vector3(randX, platformStartPos.y + randY, platformStartPos.z);
            int ran = Random.Range(0, platformObjs.Length);
            curPlatform = platformObjs[ran];
            tempObj = CommonManager.CreateGameObject(curPlatform, platformStartPos, platformP.transform, 100);

            // The roll is 0–8. A 1 gives a moving platform, a 4 a moving platform with a star, a 5
            // a still platform with a star, and any other value a plain one. The floatSpeed of
            // 0.02–0.04 is a per-frame step in MoveControl2. Which motions run depends on that
            // component's direction flags.
            ran = Random.Range(0, 9);
            if (ran == 1)
            {
                float r = Random.Range(0.02f, 0.04f);

                MoveControl2 f = tempObj.GetComponent<MoveControl2>();
                f.isActive = true;
                f.floatSpeed = r;
            }
            else if (ran == 4)
            {
                float r = Random.Range(0.02f, 0.04f);

                MoveControl2 f = tempObj.GetComponent<MoveControl2>();
                f.isActive = true;
                f.floatSpeed = r;
                tempObj.GetComponent<ColliderActivator>().star.SetActive(true);
            }
            else if (ran == 5)
            {
                tempObj.GetComponent<ColliderActivator>().star.SetActive(true);
            }

            // Every platform prefab needs a ColliderActivator, and ran values 1 and 4 also need a
            // MoveControl2.
            platformList.Add(tempObj.GetComponent<ColliderActivator>());
        }
    }
}
