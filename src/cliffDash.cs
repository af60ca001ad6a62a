/*
 * Runs a two-lane car-dodging game. Start turns the screen corners and centre into world points,
 * places five Border objects there, and calls levelSetup. levelSetup puts the player in the upper
 * lane and starts repeating car spawns and score ticks. Lane changes and spawned cars set the
 * sorting layer of the first three child renderers to "up" or "down", so each car draws with its
 * lane. CliffDashRestart removes a life, clears spawned cars and calls levelSetup again.
 */
using UnityEngine;
using UnityEngine.UI;
public class cliffDash : MonoBehaviour
{
    public GameObject World, BG, playerCar, Compound;
    public GameObject Carprefab, Carparent, LastCarSet, CarupPos, CarDownPos;
    public GameObject BGprefab, BGparent, LastBG;
    public GameObject[] Border, Cars;
    public Camera mycam;
    public bool IsplayerCarCrash;
    public string carlane = "UP";

    private Vector3[] borderposes;
    private float curScore,cliffDashBGspace = 25;
    // Start is called before the first frame update
    void Start()
    {
        // Border needs at least five entries. Indices 0 to 3 are bottom-left, bottom-right,
        // top-right and top-left, and index 4 is the screen centre.
        borderposes = new Vector3[Border.Length];
        borderposes[0] = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        borderposes[1] = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
        borderposes[2] = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        borderposes[3] = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0));

        borderposes[4] = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        Border[0].transform.position = borderposes[0];
        Border[1].transform.position = borderposes[1];
        Border[2].transform.position = borderposes[2];
        Border[3].transform.position = borderposes[3];

        Border[4].transform.position = borderposes[4];
        levelSetup();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void levelSetup()
    {
        // Stopping all invokes first means a restart does not stack a second set of SpawnCars and
        // Score repeats.
        CancelInvoke();
        playerCar.SetActive(true);
        // The upper lane marker is placed 3 units right of the screen's left edge. Both lane
        // changes keep the car's current x.
        CarupPos.transform.position = new Vector3(borderposes[0].x + 3, CarupPos.transform.position.y, 0);
        playerCar.transform.position = CarupPos.transform.position;
        carlane = "UP";
        playerCar.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "up";
        playerCar.transform.GetChild(1).GetComponent<SpriteRenderer>().sortingLayerName = "up";
        playerCar.transform.GetChild(2).GetComponent<SpriteRenderer>().sortingLayerName = "up";
        IsplayerCarCrash = false;
        InvokeRepeating("SpawnCars", 1f, 2f);
        InvokeRepeating("Score", 0.3f, 0.5f);

    }
    public void CarMoveUp()
    {
        carlane = "UP";
        Vector3 p = CarupPos.transform.position;
        p.x = playerCar.transform.position.x;
        playerCar.transform.position = p;
        playerCar.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "up";
        playerCar.transform.GetChild(1).GetComponent<SpriteRenderer>().sortingLayerName = "up";
        playerCar.transform.GetChild(2).GetComponent<SpriteRenderer>().sortingLayerName = "up";
    }
    public void CarMoveDown()
    {
        carlane = "DOWN";
        Vector3 p = CarDownPos.transform.position;
        p.x = playerCar.transform.position.x;
        playerCar.transform.position = p;
        playerCar.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "down";
        playerCar.transform.GetChild(1).GetComponent<SpriteRenderer>().sortingLayerName = "down";
        playerCar.transform.GetChild(2).GetComponent<SpriteRenderer>().sortingLayerName = "down";
    }
    public void SpawnCars()
    {
        int d = Random.Range(0, Cars.Length);
        GameObject a = Instantiate(Cars[d]);

        a.transform.SetParent(Carparent.transform);
        a.transform.localScale = Vector3.one;
        // Random.Range with integers excludes the upper bound, so n is 0 or 1 and each lane is
        // equally likely.
        int n = Random.Range(0, 2);
        if (n == 0)
        {
            a.transform.position = CarupPos.transform.position;
            a.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "up";
            a.transform.GetChild(1).GetComponent<SpriteRenderer>().sortingLayerName = "up";
            a.transform.GetChild(2).GetComponent<SpriteRenderer>().sortingLayerName = "up";
            // The car object is named after its lane, which matches the values stored in carlane.
            a.name = "UP";
        }
        else
        {
            a.transform.position = CarDownPos.transform.position;
            a.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "down";
            a.transform.GetChild(1).GetComponent<SpriteRenderer>().sortingLayerName = "down";
            a.transform.GetChild(2).GetComponent<SpriteRenderer>().sortingLayerName = "down";
            a.name = "DOWN";
        }

        Vector3 p = a.transform.position;
        // Cars appear 7 units past the right screen edge, so they come into view from off-screen.
        p.x = borderposes[1].x + 7;
        a.transform.position = p;
        LastCarSet = a;
        a.SetActive(true);
        // Every spawned car adds one star.
        TopPanelUI.Instance.addStar(1);
    }

    public void BridgeCarDashBG()
    {

    }

    public void CliffDashRestart()
    {
        TopPanelUI.Instance.vibrate();
        TopPanelUI.Instance.RemoveLife(1);
        // The first six children of Carparent are kept, and every child from index 6 on is
        // destroyed.
        for (int i = 6; i < Carparent.transform.childCount; i++)
        {
            Destroy(Carparent.transform.GetChild(i).gameObject);
        }
        levelSetup();
    }

    private void Score() {
        // levelSetup does not reset curScore, so the score keeps growing across restarts at about
        // one point every 2.5 seconds.
        curScore += 0.2f;
        TopPanelUI.Instance.updateScore(Mathf.FloorToInt(curScore));
        curScore -= Mathf.FloorToInt(curScore);
    }
}
