/*
 * Spawns balloons below the screen on a repeating timer, lets them rise, and keeps every spawned
 * balloon in balloonList. Start turns the screen corners and centre into world positions for the
 * barders and uses the left and right edges to bound spawn x. Popping works by index:
 * balloonPopEffect plays BalloonBlast[i] at balloonList[i].
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BaloonBurst : MonoBehaviour
{
    public List<GameObject> balloonList = new List<GameObject>();
    public Text animTxt;
    public Transform balloonParent;
    public int score;
    public GameObject[] baloonObjs,barders;
    public Sprite[] foodSpr;
    public ParticleSystem[] BalloonBlast,BalloonBlast2;
    public ParticleSystem BombBlast2;

    float balloonHalfWidth, balloonHalfHeight;
    Vector3[] barderPoses;
    

    // Use this for initialization
    void Start ()
    {
        // Half sizes come from the first prefab's sprite at its own scale; spawned balloons are
        // scaled 0.7 to 1, so they stay inside these bounds.
        balloonHalfWidth = baloonObjs[0].GetComponent<SpriteRenderer>().bounds.size.x / 2;
        balloonHalfHeight = baloonObjs[0].GetComponent<SpriteRenderer>().bounds.size.y / 2;

        barderPoses = new Vector3[barders.Length];
        // The order is bottom-left, bottom-right, top-right, top-left, centre, so barders needs at
        // least five entries.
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

        // The first balloon comes after 0.6 seconds, then one every 0.4 seconds.
        InvokeRepeating("CreateBalloon", 0.6f, 0.4f);
    }

    // Update is called once per frame
    void Update () {
		
	}       

    public void balloonPopEffect(int i)
    {     
        BalloonBlast[i].transform.position = balloonList[i].transform.position;
        BalloonBlast[i].Play();
    }

    public void BombBlast(GameObject obj)
    {
        BombBlast2.transform.position = obj.transform.position;
        BombBlast2.Play();
    }
   
    void CreateBalloon()
    {
        GameObject spawnObj;
        int rand = Random.Range(0, baloonObjs.Length);
        int rand2 = Random.Range(0, 3);
        // rand2 is 0, 1 or 2, and 2 becomes 0, so two spawns in three carry a food picture and one
        // in three is a plain balloon.
        if (rand2 >= 2)
        {
            rand2 = 0;
        }
        int rand3 = Random.Range(0, foodSpr.Length);
        Vector3 objPos;
        objPos = Vector3.zero;
        spawnObj = Instantiate(baloonObjs[rand]);       
        spawnObj.transform.SetParent(balloonParent);
        float rand4 = Random.Range(0.7f, 1f);
        spawnObj.transform.localScale = new Vector3(rand4, rand4, rand4);
        // Spawns at world y -10, with x inset by half a balloon from each screen edge.
        objPos.y -= 10;
        objPos.x = Random.Range(barderPoses[0].x + balloonHalfWidth, barderPoses[1].x - balloonHalfWidth);
        spawnObj.transform.position = objPos;
        spawnObj.SetActive(true);
        Rigidbody2D rb = spawnObj.GetComponent<Rigidbody2D>();
        // A negative gravity scale between -0.1 and -0.2 makes the body drift upward.
        rb.gravityScale = Random.Range(-0.1f, -0.2f);
        if (rand2 == 0)
        {
            spawnObj.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = foodSpr[rand3];
            spawnObj.transform.GetChild(0).gameObject.SetActive(true);
            // Food balloons are named by their food sprite index and plain ones "99", so the name
            // tells the two kinds apart.
            spawnObj.name = rand3 + "";
        }
        else
        {
            spawnObj.name = 99 + "";
        }
        balloonList.Add(spawnObj);
    }
}
