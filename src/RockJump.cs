/*
 * Runs an endless jumping level. Rocks are chained to the right of the last rock placed,
 * backgrounds are tiled at a fixed spacing, the camera follows the player, and each press gives a
 * jump impulse. lstRock and LastBG mark the end of each chain and must point at the prefabs before
 * generation starts. isDead rebuilds the level and resets the player after a fall.
 */
using UnityEngine;
using UnityEngine.UI;

public class RockJump : MonoBehaviour {
	public Camera myCam;
	public GameObject rockPrefab;
	public GameObject lstRock;
	public GameObject rockParent;
	public GameObject Player;
	public GameObject BGprefab;
	public GameObject BGparent;
	public GameObject LastBG;

	public bool isGrounded=true;

	public GameObject idleCat;
	public GameObject jumpCat;

	float[] rockDistance = {4.0f,6.0f};
	float[] velocity = {2.0f,3.0f};
	float BGspace =21.4f;

	Rigidbody2D playerControl;
	int starCount=0;
	public Text starInfo;
	public int touchCount;
	Vector3 StartPlayerPos;
	public bool isCatDead=false;
	// Use this for initialization
	void Start () {

		StartPlayerPos = Player.transform.position;
		playerControl = Player.GetComponent<Rigidbody2D> ();
		levelSetup ();

	}

	void levelSetup()
	{
		LastBG = BGprefab;
		for (int i = 0; i < 10; i++) {
		
			GenerateRocks ();
		
		}
		SpawnBG ();
		SpawnBG ();
	}

	public void isDead()
	{
		if (rockParent.transform.childCount > 0) {

			// Destroy takes effect at the end of the frame, so childCount and the indices stay
			// stable during the loop; the first two rock children and the first background child
			// are kept.
			for (int i = 2; i < rockParent.transform.childCount; i++) {
			
				Destroy (rockParent.transform.GetChild (i).gameObject);
			}
		
		}
		lstRock = rockPrefab;

		if (BGparent.transform.childCount > 0) {

			for (int i = 1; i < BGparent.transform.childCount; i++) {

				Destroy (BGparent.transform.GetChild (i).gameObject);

			}

		}

		levelSetup ();

		Player.transform.position = StartPlayerPos;
		isCatDead = false;
		isGrounded = true;
		touchCount = 0;
		TopPanelUI.Instance.vibrate ();
		TopPanelUI.Instance.RemoveLife (1);
		SettingsManager.Instance.BurstSnd ();

	}

	// Update is called once per frame
	void Update () {
		Vector3 camPos = Player.transform.position;
		camPos.y = 0;
		camPos.z = -10;
		camPos.x +=4;
		myCam.transform.position = camPos; 
		if (Input.GetMouseButtonDown (0)) {
		
			// At most three jumps are allowed until StarCollision resets touchCount on landing.
			if (touchCount < 3) {
			
				touchCount++;
				playerControl.velocity = new Vector2 (2, 5);

			}

		}
	}

	public void GenerateRocks()
	{
		GameObject rk = Instantiate (rockPrefab);
		rk.transform.SetParent (rockParent.transform);
		rk.transform.localScale = Vector3.one;
		rk.name = lstRock.name;
		int rn = Random.Range (0, rockDistance.Length);
		Vector3 distance = lstRock.transform.position;

		// The first copy inherits the prefab's name "Rock1" and takes the prefab's place while the
		// prefab is hidden. Later copies go 3 to 6 units right of the last rock, at the prefab's
		// height plus -1.5 to 0.5.
		if (rk.name != "Rock1") {
			distance.y = rockPrefab.transform.position.y;
			distance.x += Random.Range (3.0f, 6.0f);
			distance.y += Random.Range (-1.5f, 0.5f); 

			// Integer Random.Range(0, 9) gives 0 to 8, so 5 to 8 (four chances in nine) shows the
			// star child.
			int sr = Random.Range (0, 9);
			if (sr > 4) {
				print ("star Placed");
				rk.transform.GetChild (2).gameObject.SetActive (true);
			}
		} else {
			rockPrefab.SetActive (false);
		}
		rk.transform.position = distance;
		rk.name = "ROCKS";
		rk.SetActive (true);
		lstRock = rk;
	}

	public void SpawnBG()
	{
		GameObject bg = Instantiate (BGprefab);
		bg.transform.SetParent (BGparent.transform);
		bg.transform.localScale = Vector3.one;
		bg.name = LastBG.name;
		Vector3 distance = LastBG.transform.localPosition;
		// Only the first copy, "BG Block1", sits on the prefab; each later one is placed BGspace
		// to the right of the last.
		if (bg.name != "BG Block1") {

			distance.x += BGspace;

		} else {

			BGprefab.SetActive (false);

		}
		bg.transform.localPosition = distance;
		bg.SetActive (true);

		LastBG = bg;
		bg.name = "BG"+Random.Range(0,100);
	}

	public void addStarAndUpdate()
	{
		starCount++;
		starInfo.text = starCount.ToString ();
		TopPanelUI.Instance.addStar (1);
		TopPanelUI.Instance.updateScore (10);
	}
}
