/*
 * Runs a paddle-and-ball balloon game: the player drags a board along its fixed height to bounce a
 * ball up into randomly placed balloons. Start saves the ball's and board's starting positions and
 * fills the play area with ten balloons. The public flags isBounced and isEdged are set from
 * outside and turned into one upward push in the next Update. lifeOut hides one life icon and
 * restores the saved positions half a second later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class brickDummy : MonoBehaviour
{
  public GameObject Ball;
  public GameObject RandomPos;
  public GameObject Board;
  public GameObject borderDown;

  public GameObject BaloonParent;
  public GameObject LastBallon;
  public GameObject[] Borders;
  public GameObject[] Ballons;
  public GameObject[] dummyb;
  public GameObject[] lifePoint;
  private bool IsBoardDarg;
  private int OutCount = 2;
  private int r, Ballonpoint;
  public Text brickScore;

  public bool IscatGrounded;
  public bool isBounced;
  public bool isEdged;

  private Rigidbody2D BallRigid;
  private Vector3 Catpos, TRampPos;
  // Start is called before the first frame update
  void Start()
  {
    // The ball's physics body and start point come from its first child, and resetCat puts that
    // child back at this point.
    BallRigid = Ball.transform.GetChild(0).gameObject.GetComponent<Rigidbody2D>();
    Catpos = Ball.transform.GetChild(0).gameObject.transform.position;
    TRampPos = Board.transform.position;
    for (int i = 0; i < 10; i++)
    {
      CreateBaloons();
    }
  }
  public List<GameObject> balloonList = new List<GameObject>();
  public void extraBallon()
  {
    // Five more balloons are added only when five or fewer remain in balloonList.
    if (balloonList.Count <= 5)
    {
      for (int i = 0; i < 5; i++)
      {
        CreateBaloons();
      }
    }
  }


  public void BrickScore()
  {
    Ballonpoint++;
    brickScore.text = Ballonpoint.ToString();
  }

  public void lifeOut()
  {
    // OutCount starts at 2, so successive calls hide lifePoint[2], then [1], then [0].
    lifePoint[OutCount].SetActive(false);
    OutCount--;
    SettingsManager.Instance.BurstSnd();
    TopPanelUI.Instance.RemoveLife(1);
    Invoke("resetCat", .5f);
    if (OutCount < 0)
    {
    }
  }
  public void CreateBaloons()
  {

    r = Random.Range(0, Ballons.Length);
    GameObject a = Instantiate(Ballons[r]);
    a.transform.SetParent(BaloonParent.transform);
    a.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
    Vector3 p = Ballons[r].transform.position;

    // The spawn area is the box spanned by the x positions of Ballons[0] and Ballons[1] and the y
    // positions of Ballons[0] and Ballons[2].
    p.x = Random.Range(Ballons[0].transform.position.x, Ballons[1].transform.position.x);
    p.y = Random.Range(Ballons[0].transform.position.y, Ballons[2].transform.position.y);

    a.transform.position = p;
    a.SetActive(true);
    a.name = "B";
    balloonList.Add(a);
    // When two balloons are closer than 1.82 units, the one at index j is destroyed, removed from
    // the list and replaced by a recursive CreateBaloons call.
    if (balloonList.Count >= 2)
    {
      for (int i = 0; i < balloonList.Count; i++)
      {
        for (int j = 0; j < balloonList.Count; j++)
        {
          if (i != j)
          {
            float dist = balloonList[i].getDistance(balloonList[j]);
            if (dist < 1.82f)
            {
              Destroy(balloonList[j]);
              balloonList.RemoveAt(j);
              CreateBaloons();
            }
          }
        }
      }
    }
  }

  // Update is called once per frame
  void Update()
  {
    // Each flag is cleared before its force is applied, so one event gives one push: 20 for a
    // bounce and 100 for an edge hit.
    if (isBounced)
    {
      isBounced = false;
      BallRigid.AddForce(Vector2.up * 20);
    }
    if (isEdged)
    {
      isEdged = false;
      BallRigid.AddForce(Vector2.up * 100);
    }


    if (Input.GetMouseButtonDown(0))
    {
      IsBoardDarg = true;
    }
    if (Input.GetMouseButton(0) && IsBoardDarg)
    {
      Vector3 boardPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
      boardPos.y = Board.transform.position.y;
      boardPos.z = 0;
      // The board keeps its own height, and its x is offset 1.5 units left of the pointer.
      boardPos.x -= 1.5f;
      Board.transform.position = boardPos;
    }
  }

  void resetCat()
  {
    Board.transform.position = TRampPos;
    Ball.transform.GetChild(0).gameObject.transform.position = Catpos;
    IscatGrounded = false;
    Ball.SetActive(true);
  }


}
