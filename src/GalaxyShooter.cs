/*
 * Sets up and runs a side-scrolling space round. Start turns the screen corners into world-space
 * bounds, then schedules asteroid and enemy spawns, and each spawn reschedules itself after a
 * random delay. Spawned objects are parented under galaxy and named "ASTROIDS" or "ENEMY", names
 * the collision handlers compare against. Callers lower health and then call healthUpdate; once
 * health is 0.1 or less, it cancels every pending Invoke on this component, stops three background
 * animators and destroys galaxy's children.
 */
using UnityEngine;

public class GalaxyShooter : MonoBehaviour {
	public Camera myCam;
	public GameObject star;

	public GameObject galaxy;
	public GameObject playerShip;
	public GameObject starBG;
	public GameObject healthBar;

	[Header ("Prefabs")]
	public GameObject[] astroidsPrefab;
	public GameObject Enemy;
		
	public float screenWidth;
	public float screenHeight;
	public float rightBound;
	public float leftBound;
	public float topBound;
	public float bottomBound;

	public float health=1.0f;



	// Use this for initialization
	void Start () {

		screenWidth = Screen.width;
		screenHeight = Screen.height;

		leftBound = 0;
		rightBound = screenWidth;
		topBound = screenHeight;
		bottomBound = 0;

		// The player ship serves as a scratch object here: it is placed at each screen corner so
		// its position gives that corner in world units, and then it is reset to the origin.
		playerShip.transform.position = myCam.ScreenToWorldPoint (new Vector3(rightBound, topBound));
		rightBound = playerShip.transform.position.x;
		topBound = playerShip.transform.position.y;

		playerShip.transform.position = myCam.ScreenToWorldPoint (new Vector3(leftBound, bottomBound));
		leftBound = playerShip.transform.position.x;
		bottomBound = playerShip.transform.position.y;
	
		playerShip.transform.position = Vector3.zero;

		setupLevel ();

	}

	void spawnStars()
	{
		for (int i = 0; i < 100; i++) {
		
			GameObject sr = Instantiate (star);
			Vector3 checkpos = Vector3.zero;
			checkpos.x = Random.Range (leftBound, rightBound);
			checkpos.y = Random.Range (bottomBound, topBound);

			sr.transform.position = checkpos;

			float size = Random.Range (0.3f, 1.0f);

			sr.transform.localScale = new Vector3 (size, size, size);
		}
	}

	void setupLevel()
	{
		starBG.SetActive (true);
		playerShip.transform.position = new Vector3 (leftBound+ 2.2f, 0, 0);
		Invoke ("spawnAstroids", 2.0f);
		Invoke ("spawnEnemy", 4.0f);
	}

	void spawnAstroids()
	{
		GameObject ast = Instantiate (astroidsPrefab[Random.Range(0,astroidsPrefab.Length)]);
		ast.transform.SetParent (galaxy.transform);
		// Asteroids start 5 units past the right bound at a random height, and their laser_beam
		// component moves them.
		ast.transform.position = new Vector3 (rightBound+5.0f, Random.Range(bottomBound,topBound), 0);
		float scale = Random.Range (0.5f, 1.0f);
		ast.transform.localScale = new Vector3 (scale,scale,scale);
		ast.SetActive (true);
		ast.GetComponent<laser_beam> ().isActive = true;
		ast.name = "ASTROIDS";
		Invoke ("spawnAstroids", Random.Range (0.2f, 1.5f));

	}

	void spawnEnemy()
	{
		GameObject enem = Instantiate (Enemy);
		enem.transform.SetParent (galaxy.transform);
		enem.transform.position = new Vector3 (rightBound+ 2.0f, Random.Range(bottomBound+1.0f,topBound-1.0f), 0);
		float scale = Random.Range (0.6f, 0.8f);
		enem.transform.localScale = new Vector3 (scale,scale,scale);
		enem.SetActive (true);
		enem.GetComponent<laser_beam> ().isActive = true;


		// Integer Random.Range excludes its upper bound, so this is a coin flip: about half the
		// enemies bob up and down, and the rest get speed 10.
		if (Random.Range (0,2) == 0) {
			enem.GetComponent<laser_beam>().isFloating = true;
		} else {
			enem.GetComponent<laser_beam>().speed = 10.0f;
		}
		enem.name = "ENEMY";
		Invoke ("spawnEnemy", Random.Range (0.5f, 5.0f));

	}

	public void healthUpdate()
	{
		healthBar.scaleTo (health, 1, 1, 0.5f);

		if (health <= 0.1f) {
			healthBar.SetScale (0, 1, 1);
			// With no arguments, CancelInvoke stops the pending spawnAstroids and spawnEnemy
			// calls, so spawning ends.
			CancelInvoke ();
			starBG.transform.GetChild (0).GetComponent<Animator> ().enabled = false;
			starBG.transform.GetChild (1).GetComponent<Animator> ().enabled = false;
			starBG.transform.GetChild (2).GetComponent<Animator> ().enabled = false;

			print ("GameOver");

			for (int i = 0; i < galaxy.transform.childCount; i++) {

				Destroy (galaxy.transform.GetChild(i).gameObject);

			}

			TopPanelUI.Instance.RemoveLife (3);
		}
	}
}
