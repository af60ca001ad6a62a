/*
 * Builds a side-scrolling scene at start: three background and floor tiles, alternating random
 * trees and branches, and thirty stars laid out ahead of the cat. Each tap sets the cat's upward
 * speed and starts its rightward motion, and the camera follows it with a fixed offset. A
 * repeating timer sends the accumulated score to TopPanelUI.
 */
using UnityEngine;
using UnityEngine.UI;
public class JetCat : MonoBehaviour {

    public GameObject GameWorld;
    public GameObject BgMain;
    public GameObject BG0;
    public GameObject BG1;
    public GameObject TomCat;
    public GameObject leftPos;
    public GameObject RightPos;
    public GameObject healthMeter;
    public GameObject HealthBar;
    public GameObject DummyStar;

    public Rigidbody2D rigidBody2dcat;
    public GameObject[] Branches;
    public GameObject[] Trees;
    public GameObject[] Stars;
    public Camera myCam;
    private bool IsStarted;
    public GameObject floorPrefab;
    public GameObject lastfloorBG;
    public GameObject floorParent;
    private float BGspace = 39.7f;
    private float floorSpace = 39.8f;
    public GameObject BGprefab;
    public GameObject LastBG;
    public GameObject BGparent;

    public GameObject ObejectParent;
    public GameObject LastObject;



    public GameObject StarPrefab;
    public GameObject Starparent;
    public GameObject LastStar;

    public float Health = 1.0f;
    private float curScore;
    public Text ScoreText;
    public Text StarScoreText;
    private int StarScore;

    void Start () {
        SpawnForestBG();
        SpawnForestBG();
        SpawnForestBG();
        SpawnForestFloor();
        SpawnForestFloor();
        SpawnForestFloor();
        LastObject = RightPos;
        LastStar = Stars[0];
        // Each pass places a tree and then a branch, and both advance the same RightPos cursor, so
        // the row alternates.
        for(int i=0; i < 5; i++)
        {
            createObjects();
            createObjects2();
        }
        for (int i = 0; i < 30; i++)
        {
            createStars();
        }
        // Score first runs after 0.3 seconds and then every half second until CancelInvoke stops
        // it.
        InvokeRepeating("Score", 0.3f, 0.5f);
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            IsStarted = true;
            print("clicked");
            // 200/60 is about 3.33 units per second. Setting velocity instead of adding force
            // makes every tap jump the same, whatever the current fall speed.
            rigidBody2dcat.velocity = Vector2.up * 200 / 60f;
        }
        if (IsStarted)
        {
            // Forward motion moves the transform directly at 3 units per second, not through the
            // rigidbody.
            TomCat.transform.Translate(Vector2.right * 3 * Time.deltaTime);
        }
        // The camera keeps its own height, sits 4 units ahead of the cat and is forced to z -10.
        myCam.transform.position = new Vector3(TomCat.transform.position.x+4, myCam.transform.position.y, -10);
    }
    public void clickCat(GameObject obj)
    {
    }
    public void SpawnForestBG()
    {
        GameObject newBG = Instantiate(BGprefab);
        newBG.transform.SetParent(BGparent.transform);
        newBG.transform.localScale = Vector3.one;
        newBG.name = LastBG.name;
        Vector3 tmpPos = LastBG.transform.localPosition;
        // The clone first takes LastBG's name. While LastBG is still the template named "BG", the
        // first clone sits at the template's position and the template is hidden. Later clones are
        // named "BG-Clone", so each one shifts BGspace past the previous tile.
        if (newBG.name != "BG") {
            tmpPos.x += BGspace;
        }
        else
        {
            BGprefab.SetActive(false);
            
        }
        newBG.name = "BG-Clone";
        newBG.transform.localPosition = tmpPos;
        LastBG = newBG;
        newBG.SetActive(true);
    }
    public void SpawnForestFloor()
    {
        GameObject newBG = Instantiate(floorPrefab);
        newBG.transform.SetParent(floorParent.transform);
        newBG.transform.localScale = Vector3.one;
        newBG.name = lastfloorBG.name;
        Vector3 tmpPos = lastfloorBG.transform.localPosition;
        // This follows the same rule as SpawnForestBG: the first clone replaces the "Floor"
        // template in place, and each later one moves floorSpace further right.
        if (newBG.name != "Floor")
        {
            tmpPos.x += floorSpace;
        }
        else floorPrefab.SetActive(false);
        newBG.name = "Floor-Clone";
        newBG.transform.localPosition = tmpPos;
        lastfloorBG = newBG;
        newBG.SetActive(true);
    }

    public void createObjects()
    {
        int randTree = Random.Range(0, Trees.Length);

        GameObject newObject = Instantiate(Trees[randTree]);
        newObject.transform.SetParent(ObejectParent.transform);
        newObject.transform.localScale = Vector3.one;

        // RightPos works as a cursor. The tree takes its x and the prefab's own y, and then the
        // cursor moves 2 to 6 units right for the next object.
        Vector3 tmpPos = RightPos.transform.position;
        tmpPos.y = Trees[randTree].transform.position.y;

        newObject.transform.position = tmpPos;

        tmpPos.x += Random.Range(2f, 6f);
        RightPos.transform.position = tmpPos;

        newObject.SetActive(true);
        newObject.name = "objects";
    }
    public void createObjects2()
    {
        int randBranch = Random.Range(0, Branches.Length);

        GameObject newObject = Instantiate(Branches[randBranch]);
        newObject.transform.SetParent(ObejectParent.transform);
        newObject.transform.localScale = Vector3.one;

        Vector3 tmpPos = RightPos.transform.position;
        tmpPos.y = Branches[randBranch].transform.position.y;


        newObject.transform.position = tmpPos;

        // Branches leave a wider minimum gap than trees, 4 to 6 units.
        tmpPos.x += Random.Range(4f, 6f);
        RightPos.transform.position = tmpPos;

        newObject.SetActive(true);
        newObject.name = "objects";
    }

    public void createStars()
    {
        int randStar = Random.Range(0, Stars.Length);

        GameObject newObject = Instantiate(Stars[randStar]);
        newObject.transform.SetParent(Starparent.transform);
        newObject.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        // Stars chain from LastStar, which starts as the Stars[0] template. The first clone
        // therefore lands 2 to 4 units right of that template, and each later star lands the same
        // distance past the one before.
        Vector3 tmpPos = LastStar.transform.position;
        tmpPos.y = Stars[randStar].transform.position.y;



        tmpPos.x += Random.Range(2f, 4f);
        newObject.transform.position = tmpPos;
       
        newObject.SetActive(true);
        newObject.name = "rotatingStar";
        LastStar = newObject;
    }
    public void jetCatScore()
    {
        StarScore += 1;
        StarScoreText.text = StarScore.ToString();
    }
    public void JetCatRestart()
    {
        // With no arguments, CancelInvoke stops the repeating Score call and any other pending
        // Invoke on this component.
        CancelInvoke();
        HealthBar.SetScale(0, 1, 1);
        
    }
    void Score()
    {
        curScore += 0.2f;
        // Each call adds 0.2 and passes on only the whole part, then keeps the remainder.
        // updateScore therefore gets 0 until the sum reaches 1, then 1, and the count starts again
        // from the fraction.
        TopPanelUI.Instance.updateScore((Mathf.FloorToInt(curScore)));
        curScore -= Mathf.FloorToInt(curScore);
    }
}
