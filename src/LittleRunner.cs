/*
 * Runs an endless runner: StartGame lays out a first row of blocks and fifteen stars, then a
 * one-second countdown sets isStarted and starts a half-second score timer. While started and
 * grounded the cat runs right at a fixed speed and a click jumps; the camera follows the cat's x
 * with a fixed offset. New ground, background and stars are placed relative to the last one
 * spawned (LastBlock, LastBG, LastStar), so those references must always point at the rightmost
 * piece.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LittleRunner : MonoBehaviour {
	public Camera myCam;
	public bool isGrounded = true;
	public Rigidbody2D catRigid;
	public Animator CatAnim;

	//Background logic
	public GameObject Cat,runCat,JumpCat,idleCat;
	public GameObject BGprefab,BGparent,LastBG;
	float BGspace = 26.08f;

	//Blocks logic
	public GameObject BlocksParent,LastBlock,StarPrefab,Starparent,LastStar;
	public GameObject[] BlocksPrefab,Stars;
	/// <summary>
	/// Type of the previous block from BlockSpawnManager, kept so the same type is not drawn twice
	/// in a row.
	/// </summary>
	int lastRand = 2;
	float curScore;
	public bool isStarted,isDead;
	/// <summary>
	/// isGap adds a random gap before the next block only; isNextFill forces a type-1 block after a
	/// type-3 one.
	/// </summary>
	bool isGap,isNextFill;
	public Text countDownTxt;
	int countDownEnd,countDown = 3;

	Vector3 catStartPos;

	// Use this for initialization
	void Start () {
		catStartPos = Cat.transform.position;
		StartGame ();
	}

	private void StartGame(){
		countDown = 3;
		isStarted = false;
		isDead = false;
		Cat.transform.position = catStartPos;
		// Stops any countdown or Score timer still running from an earlier attempt.
		CancelInvoke ();
		GenerateBlocks (0);
		isGap = true;
		GenerateBlocks (1);
		GenerateBlocks (2);
		GenerateBlocks (2);
		GenerateBlocks (2);
		JumpCat.SetActive (false);
		idleCat.SetActive (true);
		runCat.SetActive (false);
		// Each star is placed 5 to 10 units right of the one before, so these fifteen form a chain
		// ahead of the cat.
		for(int i = 0; i < 15; i++){
			createStars ();
		}
		InvokeRepeating ("StartCountDown", 1f, 1f);
	}

	public void Restart(){
		TopPanelUI.Instance.RemoveLife (3);
		//Cleaning Parent BG
		for(int i = 1; i < BGparent.Length (); i++){
			Destroy (BGparent.transform.GetChild (i).gameObject);
		}
		LastBG = BGprefab;
		//Cleaning Blocks Parent
		for(int i = 4; i < BlocksParent.Length (); i++){
			Destroy (BlocksParent.transform.GetChild (i).gameObject);
		}
		LastBlock = BlocksParent.transform.GetChild (0).gameObject;
		SpawnBG ();
		SpawnBG ();
		SpawnBG ();
		StartGame ();
	}

	// Update is called once per frame
	void Update () {
		// isGrounded is set false here and set true again only when RunnerCatCollision touches a
		// "Block", which blocks double jumps.
		if(Input.GetMouseButtonDown(0) && isStarted && isGrounded){
			isGrounded = false;
			catRigid.velocity = new Vector2 (5f,6f);
			JumpCat.SetActive (true);
			idleCat.SetActive (false);
			runCat.SetActive (false);
			SettingsManager.Instance.JumpSnd ();
		}
		if(isStarted && isGrounded){
			JumpCat.SetActive (false);
			idleCat.SetActive (false);
			runCat.SetActive (true);
			Cat.transform.Translate (Vector3.right * Time.deltaTime * 5.5f);
		}

		Vector3 catPos = Cat.transform.position;
		catPos.y = 0f;
		catPos.z = -10f;
		catPos.x -= 20f;
		myCam.transform.position = catPos;
	}
	public void SpawnBG(){
		GameObject BGChild = Instantiate (BGprefab);
		BGChild.transform.SetParent (BGparent.transform);
		BGChild.transform.localScale = Vector3.one;

		// The clone first takes the previous piece's name: if that piece is "BG Block1" the clone
		// sits on top of it and the template is hidden, otherwise it is placed BGspace further
		// right.
		BGChild.name = LastBG.name;

		Vector3 bgPos = LastBG.transform.localPosition;

		if(BGChild.name != "BG Block1"){
			bgPos.x += BGspace;
		}else{
			BGprefab.SetActive (false);
		}
		BGChild.transform.localPosition = bgPos;

		BGChild.SetActive (true);
		LastBG = BGChild;
		BGChild.name = "BG" + Random.Range (0,100).ToString ();
	}

	private void GenerateBlocks(int n){
		GameObject block = Instantiate (BlocksPrefab[n]);
		block.transform.SetParent (BlocksParent.transform);
		block.transform.localScale = Vector3.one;
		block.name = LastBlock.name;
		Vector3 blockPos = LastBlock.transform.localPosition;
		if(block.name != "Start_Block"){
			// Places the block so its collider edge touches the last one: half of each width, plus
			// 2 to 4 units when isGap is set.
			blockPos.x += (LastBlock.GetComponent<BoxCollider2D>().size.x/2) + (block.GetComponent<BoxCollider2D>().size.x/2);
			if (isGap) {
				blockPos.x += Random.Range (2, 5);
			}

			blockPos.y = BlocksPrefab[n].transform.localPosition.y;
		}

		block.transform.localPosition = blockPos;

		block.SetActive (true);
		LastBlock = block;
		block.name = "Block";
		if(n == 2){
			// Type-2 blocks show one of the first four children of their first child, chosen at
			// random.
			int rand = Random.Range (0,4);
			if(rand == 4){
				rand = 3;
			}
			block.transform.GetChild (0).GetChild (rand).gameObject.SetActive (true);
		}
		isGap = false;
	}

	public void BlockSpawnManager(){
		// Draws a type from 1 to BlocksPrefab.Length-1 differing from lastRand. A drawn 1 becomes
		// 2, so type 1 appears only right after a 3, always with a gap: draw 3, spawn 3, next call
		// spawns 1 with a gap.
		int rand = lastRand;
		while(rand == lastRand){
			rand = Random.Range (1, BlocksPrefab.Length);
		}

		if (isNextFill) {
			isNextFill = false;
			rand = 1;
		} else if (rand == 1) {
			rand = 2;
		}
		if (rand == 3) {
			isNextFill = true;
		}
		if (rand == 1) {
			isGap = true;
		}
		lastRand = rand;
		GenerateBlocks (rand);
	}
	private void StartCountDown(){
		// countDownEnd is 0, so the text shows 3, 2, 1 on the first three ticks and the fourth
		// tick starts the run.
		if(countDown > countDownEnd){
			countDownTxt.text = countDown.ToString ();
			countDown--;
		}else{
			CancelInvoke ();
			isStarted = true;
			countDownTxt.text = string.Empty;
			InvokeRepeating ("Score", 0.3f, 0.5f);
		}
	}
	public void createStars(){
		int rand = Random.Range (0,Stars.Length);
		GameObject star = Instantiate(Stars[rand]);
		star.transform.SetParent (Starparent.transform);
		star.transform.localScale = new Vector3 (0.3f,0.3f,0.3f);
		Vector3 starPos = LastStar.transform.position;
		starPos.y = Stars [rand].transform.position.y;
		starPos.x += Random.Range (5f,10f);
		star.transform.position = starPos;
		star.SetActive (true);
		star.name = "rotatingStar";
		LastStar = star;
	}
	private void Score(){
		// Adds 0.2 per tick and passes on only whole points, keeping the fraction, so updateScore
		// gets 1 once the total reaches 1 and 0 otherwise.
		curScore += 0.2f;
		TopPanelUI.Instance.updateScore (Mathf.FloorToInt (curScore));
		curScore -= Mathf.FloorToInt (curScore);
	}
}
