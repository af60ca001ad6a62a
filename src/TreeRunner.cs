/*
 * Drives an endless side-scrolling runner: the cat moves right at a fixed speed and the camera
 * follows it. Start lays out background and floor strips, obstacles, decorative trees and stars
 * ahead of the player, then begins a repeating score tick. Each spawn method chains off a "last"
 * object or marker, so each new piece is placed a set or random gap beyond the one before. Swipe
 * handlers switch between the running, sliding and jumping poses. They also turn the second
 * child's collider on active "Finish"-tagged obstacles on or off, so a slide can pass under them.
 */
using UnityEngine;
using UnityEngine.UI;
public class TreeRunner : MonoBehaviour
{
    TopPanelUI topPanel;
    public GameObject CatModel, HealthBar;
    public GameObject LeftPos, RightPos, CatupPos, CatdownPos;
    public GameObject BGparent, BGprefab, LastBG;
    public GameObject TreeParent, TreePrefab, LastTree;
    public GameObject CoinParent, LastCoin;

    public GameObject BlockstParent, lastdummyTree;
    public GameObject[] Obstacles, TreeObstacles, coins;

    private int StarCoins, RanBlock;

    public Rigidbody2D catmodelRigidbody;
    public Camera MyCam;
    public Text ScoreCardText;
    public float health = 1;

    /// <summary>
    /// These are the widths of one sky strip and one floor strip, used as the x gap between
    /// consecutive clones.
    /// </summary>
    private float SkyBGSpace = 39.98f, TreeFloorSpace = 19.18f;
    int runspeed = 6;

    public GameObject running, sliding, jumping;
    public bool IsGrounded;
    public AudioSource jumpSnd, swipeSnd;
    private float curScore;
    /// <summary>
    /// On landing: the running pose is back and the cat may jump or slide again.
    /// </summary>
    public void grounded()
    {
        IsGrounded = true;
        jumping.SetActive(false);
        running.SetActive(true);
        sliding.SetActive(false);
    }
    // Start is called before the first frame update
    void Start()
    {
        topPanel = GameObject.Find("Top_Panel").GetComponent<TopPanelUI>();

        IsGrounded = true;
        // Two sky strips and three floor strips are made. If the chain starts from the template,
        // the floor clones land at x, x+19.18 and x+38.36.
        SpwanSkyBG();
        SpwanSkyBG();
        SpwanTreeFloor();
        SpwanTreeFloor();
        SpwanTreeFloor();
        for (int a = 0; a < 10; a++)
        {
            BlockObjects();
        }

        for (int b = 0; b < 5; b++)
        {
            DummyTree();
        }

        LastCoin = coins[0];
        for (int a = 0; a < 15; a++)
        {
            createStars();
        }

        // curScore gains 0.2 every half second, so the floored score shown rises by about one
        // point every 2.5 seconds.
        InvokeRepeating("Score", 0.3f, 0.5f);
    }

    public void SpwanSkyBG()
    {
        GameObject a = Instantiate(BGprefab);
        a.transform.SetParent(BGparent.transform);
        a.transform.localScale = Vector3.one;
        // The clone briefly takes the previous strip's name so the check below can tell whether
        // the chain still starts at the template named "BGprefab". In that case the first clone
        // sits on the template and the template is hidden, and every later clone is shifted by
        // SkyBGSpace.
        a.name = LastBG.name;
        Vector3 c = LastBG.transform.localPosition;
        if (a.name != "BGprefab")
        {
            c.x += SkyBGSpace;
        }
        else
        {
            BGprefab.SetActive(false);
        }
        a.name = "BG-Clone";
        a.transform.localPosition = c;
        LastBG = a;
        a.SetActive(true);
    }

    public void SpwanTreeFloor()
    {
        GameObject a = Instantiate(TreePrefab);
        a.transform.SetParent(TreeParent.transform);
        a.transform.localScale = Vector3.one;
        a.name = LastTree.name;
        Vector3 c = LastTree.transform.localPosition;
        if (a.name != "TreePrefab")
        {
            c.x += TreeFloorSpace;
        }
        else
        {
            TreePrefab.SetActive(false);
        }
        a.name = "Tree-Clone";
        a.transform.localPosition = c;
        LastTree = a;
        a.SetActive(true);
    }



    /// <summary>
    /// RightPos works as a moving cursor. Each obstacle takes its x from it and its height from the
    /// chosen prefab, and the cursor then advances 10 to 16 units. Ten calls spread obstacles over
    /// roughly 100 to 160 units.
    /// </summary>
    public void BlockObjects()
    {
        int n = Random.Range(0, Obstacles.Length);
        GameObject a = Instantiate(Obstacles[n]);
        a.transform.SetParent(BlockstParent.transform);
        a.transform.localScale = Vector3.one;
        Vector3 p = RightPos.transform.position;
        p.y = Obstacles[n].transform.position.y;
        a.transform.position = p;
        p.x += Random.Range(10f, 16f);
        a.transform.position = p;
        RightPos.transform.position = p;
        a.SetActive(true);
        a.name = "Blocks";
    }


    /// <summary>
    /// This chains the same way as BlockObjects, using lastdummyTree as the cursor with 6 to 10
    /// unit gaps.
    /// </summary>
    public void DummyTree()
    {
        int n = Random.Range(0, TreeObstacles.Length);
        GameObject a = Instantiate(TreeObstacles[n]);
        a.transform.SetParent(BlockstParent.transform);
        a.transform.localScale = Vector3.one;
        Vector3 p = lastdummyTree.transform.position;
        p.y = TreeObstacles[n].transform.position.y;
        a.transform.position = p;
        p.x += Random.Range(6f, 10f);
        a.transform.position = p;
        lastdummyTree.transform.position = p;
        a.SetActive(true);
        a.name = "DummyTrees";
    }

    public void createStars()
    {
        int n = Random.Range(0, coins.Length);
        GameObject a = Instantiate(coins[n]);
        a.transform.SetParent(CoinParent.transform);
        a.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);

        // LastCoin begins as coins[0], so the first star is placed 6 to 10 units past that object.
        // Every star is then measured from the previous one, at the prefab's height and at 0.3
        // scale.
        Vector3 p = LastCoin.transform.position;
        p.y = coins[n].transform.position.y;
        p.x += Random.Range(6f, 10f);
        a.transform.position = p;
        a.SetActive(true);
        a.name = "coinstar";
        LastCoin = a;
    }

    public void SwipeUp()
    {
        // A jump is allowed only while IsGrounded is true; it is cleared here until grounded().
        if (IsGrounded)
        {
            IsGrounded = false;
            // This cancels a pending slide reset, so it cannot put the running pose back in the
            // middle of a jump.
            CancelInvoke("DownReset");
            // The speed is 400 over a frame time of 1/60 s, about 6.7 units per second at any
            // frame rate.
            catmodelRigidbody.velocity = Vector2.up * 400 / 60f;
            jumping.SetActive(true);
            running.SetActive(false);
            sliding.SetActive(false);
            jumpSnd.Play();
            GameObject[] a = GameObject.FindGameObjectsWithTag("Finish");
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i].activeSelf == true)
                {
                    a[i].transform.GetChild(1).GetComponent<PolygonCollider2D>().enabled = true;
                }
            }
        }

    }

    public void SwipeDown()
    {
        if (IsGrounded)
        {
            CancelInvoke("DownReset");
            GameObject[] a = GameObject.FindGameObjectsWithTag("Finish");
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i].activeSelf == true)
                {
                    // Turning off the second child's collider on active "Finish" obstacles lets
                    // the sliding cat pass under them. DownReset turns the colliders back on 0.9 s
                    // later.
                    a[i].transform.GetChild(1).GetComponent<PolygonCollider2D>().enabled = false;
                }
            }
            catmodelRigidbody.velocity = Vector2.right * 250 / 60f;
            jumping.SetActive(false);
            running.SetActive(false);
            sliding.SetActive(true);
            swipeSnd.Play();
            Invoke("DownReset", 0.9f);
        }

    }

    public void DownReset()
    {
        GameObject[] a = GameObject.FindGameObjectsWithTag("Finish");
        for (int i = 0; i < a.Length; i++)
        {
            if (a[i].activeSelf == true)
            {
                a[i].transform.GetChild(1).GetComponent<PolygonCollider2D>().enabled = true;
            }
        }
        jumping.SetActive(false);
        running.SetActive(true);
        sliding.SetActive(false);
    }

    public void coinStarCollect()
    {
        StarCoins++;
        ScoreCardText.text = StarCoins.ToString();
    }

    public void TreeRunnerrestart()
    {
    }

    void Update()
    {
        // The cat moves right at runspeed units per second. The camera keeps its own height, stays
        // 4 units ahead on x, and sits at z -10.
        CatModel.transform.Translate(Vector2.right * runspeed * Time.deltaTime);
        MyCam.transform.position = new Vector3(CatModel.transform.position.x + 4, MyCam.transform.position.y, -10);
    }
    void Score()
    {
        curScore += 0.2f;
        topPanel.updateScore(Mathf.FloorToInt(curScore));
        curScore -= Mathf.FloorToInt(curScore);
    }

}
