/*
 * Runs one round of an archery mini-game: the player drags the bow sideways or pulls the string
 * back, and releasing fires the arrow. Update handles press, hold and release, with the flags
 * isDragging and IsBowAndArrowdrag carrying state between those phases. ReleaseArrow schedules
 * TargetHit one second later. TargetHit maps the arrow's board position onto the zoomed target to
 * get dist, and CheckTarget turns dist into points, stars or a lost life, all forwarded to
 * TopPanelUI.Instance. ResetLevel restores the arrow, moves the target and reloads the scene once
 * every life is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ArcherManager : MonoBehaviour {

	/// <summary>
	/// The string runs from bowupPos to BowDownPos; during a pull an extra middle point at index 1
	/// follows the arrow end.
	/// </summary>
	public LineRenderer BowLineRenderer;
	public GameObject ArcherBoard;
	public GameObject mainBE;

	public GameObject ArcherZoomBoar;
	public GameObject Bow;
	public GameObject Arrow;
	public GameObject BowAndArrow;
	public GameObject NextBtn;
	public GameObject bowupPos;
	public GameObject BowDownPos;
	public GameObject ArrowEndpos;
	public GameObject ArrowStartpos;
	public GameObject ArrowHitpos;

	public GameObject LargeBSpos;
	public GameObject smallBSpos;
	public GameObject AmmoArrow;
	public GameObject Arrowpos;
	public GameObject BullsEyeZoom;
	public GameObject[] BullsEyeSet;
	public GameObject[] lifePoints;



	public bool isDragging;
	public bool IsBowDrag;
	public bool IsBowAndArrowdrag;
	public bool IsArcherBoardHit;

	/// <summary>
	/// Distance found by TargetHit and read by CheckTarget to pick the scoring band.
	/// </summary>
	float dist;

	public Text score;
	int HitCount;
	int r;
	/// <summary>
	/// Index of the next lifePoints icon to hide; starting at 2 gives three lives, and ResetLevel
	/// reloads once it drops below 0.
	/// </summary>
	int LifeCount = 2;

	Vector3 tempPos;

	// Use this for initialization
	void Start () {
		// Captured before anything moves the arrow end, so it serves as the rest position restored
		// after every shot and reset.
		tempPos = ArrowEndpos.transform.localPosition;

		BowArcher ();
		BullsEyeZoom.SetActive (false);
		NextBtn.SetActive (false);
		randomTarget ();

		
	}
	public void BowArcher() 
	{

		BowLineRenderer.SetPosition (0, bowupPos.transform.position);
		// Writing the last index instead of 1 lets the same call serve a two-point or a
		// three-point string.
		BowLineRenderer.SetPosition (BowLineRenderer.positionCount -1, BowDownPos.transform.position);
		BowLineRenderer.sortingLayerName = "up";



	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetMouseButtonDown(0)) {


			// A zero-direction ray at the pointer's world point returns whatever collider lies
			// under the pointer.
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
			if (hit.collider != null) {


				if (hit.collider.gameObject.name == "ArrowEndPos") 
				{

					isDragging = true;
					// Adds the middle vertex that updateBowLine bends; the release branch removes
					// it again.
					BowLineRenderer.positionCount += 1;

				} 
				if (hit.collider.name == "Bow") 
				{
					
					IsBowAndArrowdrag = true;

				}


			}

		}

		if (Input.GetMouseButton (0)) 
		{
			
			if (isDragging) {

				if (Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero).collider) {

					updateBowLine ();

					// The arrow end follows the pointer only while it is right of the lower bow
					// tip and within 1.5 units of ArrowStartpos, which limits how far the string
					// can be drawn.
					if (BowDownPos.transform.position.x < ArrowEndpos.transform.position.x) 
					{
						if (Vector3.Distance (ArrowStartpos.transform.position, ArrowEndpos.transform.position) < 1.5f) {

							Vector3 touch = Camera.main.ScreenToWorldPoint (Input.mousePosition);
							touch.z = 0;
							// Keeping the old y makes the pull purely horizontal.
							touch.y = ArrowEndpos.transform.position.y;
							ArrowEndpos.transform.position = touch;
						} 
							
					}

				}
			}


			if (IsBowAndArrowdrag) {


				Vector3 Touch = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				Touch.y = BowAndArrow.transform.position.y;
				Touch.z = 0;
				// Holds the bow 2.5 units left of the pointer, keeping its height.
				Touch.x -= 2.5f;
				BowAndArrow.transform.position = Touch;
				BowArcher ();

			}


		}


		if (Input.GetMouseButtonUp (0)) {

			if (isDragging) {
				isDragging = false;
				// The vertex is removed before BowArcher, so the string is redrawn straight with
				// two points.
				BowLineRenderer.positionCount -= 1;
				BowArcher ();
				// The arrow end is put back at rest before ReleaseArrow, so the flight starts from
				// the rest position.
				ArrowEndpos.transform.localPosition = tempPos;
				ReleaseArrow ()	;

			}
			if (IsBowAndArrowdrag) {

				IsBowAndArrowdrag = false;

			}



		}

	}

	void updateBowLine()
	{
		BowLineRenderer.SetPosition (0, bowupPos.transform.position);
		BowLineRenderer.SetPosition (BowLineRenderer.positionCount -1, BowDownPos.transform.position);
		BowLineRenderer.SetPosition (1, ArrowEndpos.transform.position);

	}

	void ReleaseArrow()
	{
		// Stops the arrow from being grabbed again until ResetLevel turns the collider back on.
		ArrowEndpos.GetComponent<BoxCollider2D> ().enabled = false;
		ArrowEndpos.moveTo (ArrowEndpos , ArrowHitpos, 0.2f);
		ArrowEndpos.scaleTo (0.5f, 0.5f, 0.5f, 0.2f);
		// Waits 1 second, past the 0.2 second flight, before scoring.
		Invoke ("TargetHit", 1f);
	}

	void CheckTarget()
	{
		int sc = 0;
		int str = 0;
		// Smaller dist scores more; for example dist 1.0 fails the 0.9 test, passes the 1.3 test
		// and gives 25 points and 4 stars.
		if (dist < 0.9f) {

			//bulls eye
			print ("bullsEye");
			HitCount += 50;
			sc = 50;
			str = 5;
		} else if (dist < 1.3f) {
			print ("good One");
			HitCount += 25;
			sc = 25;
			str = 4;

		} else if (dist < 1.8f) {
			print ("Not bad");
			HitCount += 15;
			sc = 15;
			str = 3;

		} else if (dist < 2.2f) {
			print ("get some glasses");
			HitCount += 10;
			sc = 10;
			str = 2;

		} else if (dist < 2.5f) {
			print ("go home ur done");
			HitCount += 5;
			sc = 5;
			str = 1;

		} else if (dist > 2.5f) {
			print ("out");
			sc = 0;
			str = 0;
			// Hides the current life icon and then steps down; TopPanelUI keeps its own life count
			// as well.
			lifePoints [LifeCount].SetActive (false);
			LifeCount--;
			TopPanelUI.Instance.RemoveLife (1);
		}

		BowAndArrow.SetActive (false);
		NextBtn.SetActive (true);
		scoreCard(sc, str);

	}

	void scoreCard(int n, int s)
	{

		print (HitCount);
		score.text = HitCount.ToString ();
		TopPanelUI.Instance.updateScore (n);
		TopPanelUI.Instance.addStar (s);

	}

	void randomTarget()
	{

		r = Random.Range (0, 1);
		Vector3 pos = BullsEyeSet [0].transform.position;
		// The target's x is drawn uniformly between the two BullsEyeSet markers, keeping the first
		// marker's y and z.
		pos.x = Random.Range (BullsEyeSet [0].transform.position.x, BullsEyeSet [1].transform.position.x);
		mainBE.transform.position = pos;

	}

	public void ResetLevel()
	{

		BowArcher ();
		ArrowEndpos.transform.localPosition = tempPos;
		ArrowEndpos.SetScale (1);
		ArrowEndpos.GetComponent<BoxCollider2D> ().enabled = true;
		BullsEyeZoom.SetActive (false);
		BowAndArrow.SetActive (true);
		NextBtn.SetActive (false);

		TopPanelUI.Instance.UpdateLevel (1);
		randomTarget (); 
		// Checked after the level counter advances, so losing the last life reloads the scene
		// here.
		if (LifeCount < 0 ) {

			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}

	}

	public void TargetHit() 
	{
		BullsEyeZoom.SetActive (true);

		smallBSpos.transform.position = Arrowpos.transform.position;


		// Scale factor is (half board width / 100) * 423; with a board 2 units wide, b1 is 4.23,
		// so a local offset (0.1, -0.2) becomes (0.423, -0.846) on the zoomed target.
		float width = ArcherBoard.GetComponent<SpriteRenderer> ().bounds.size.x / 2;
		Vector2 pps = new Vector2 (smallBSpos.transform.localPosition.x, smallBSpos.transform.localPosition.y);

		float a1 = 423f;

		float b1 = width / 100;
		b1 *= a1;
		pps.x *= b1;
		pps.y *= b1;

		LargeBSpos.transform.localPosition = pps;

		dist = BullsEyeZoom.getDistance (LargeBSpos);
		CheckTarget ();


	}
		

}
