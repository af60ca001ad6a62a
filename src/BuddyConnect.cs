/*
 * Runs a pair-connecting puzzle on a 5x5 board. Each level takes a 25-character layout string and
 * places two characters of each of four colours at the first and last positions of Y, R, B and G
 * in it. The player drags a line from a character through neighbouring free tiles to the partner
 * of the same colour. Tiles and characters are identified by parsing their GameObject names
 * ("Pos-index" and "CHAR-colour-position"), so LevelSteup, createCharacter and Update must agree
 * on those formats. isCrossed blocks tiles for the current drag, isFinished keeps tiles of
 * completed lines, and four completed pairs show the next button.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class BuddyConnect : MonoBehaviour {
	/// <summary>
	/// Taken from the "WorldBorder" object in Start; LevelSteup reads its fifth entry.
	/// </summary>
	Bounds bound;
	public GameObject ConnectBox;
	public GameObject CharParent,LineTrail,RunObj;
	public GameObject nextBtn;
	public GameObject[] BoxPositions;
	public GameObject[] PlayCharsPrefab;
	public Color[] playerColor;
	/// <summary>
	/// Filled in row-major order from BoxPositions by LevelSteup, so Tiles[i,j] is
	/// BoxPositions[i*5+j].
	/// </summary>
	public GameObject[,] Tiles;
	/// <summary>
	/// End of the path drawn so far; lastPlace is its board index, which checkDiagonal and
	/// checkMaxTile compare against the next tile.
	/// </summary>
	private GameObject LastTile;
	private int lastPlace;
	private GameObject curCharObj,prevCharObj;
	public Text connect_txt,level_txt;
	List<int> CharPosList = new List<int>();
	/// <summary>
	/// "row-col" text for each board index, for example index 7 gives "1-2"; the adjacency checks
	/// split and parse it back.
	/// </summary>
	string[] RowsAndColumns = new string[25];
	int[,] RowsAndColumnVal = new int[5,5];
	int connectCount,levelCount;
	public int[] shuffleAry;
	int curChar;
	/// <summary>
	/// True for tiles the current drag may not enter: the eight character tiles, tiles already on
	/// the current path and tiles of finished lines.
	/// </summary>
	public bool[] isCrossed = new bool[25];
	public bool[] isFinished = new bool[25];
	GameObject[] MainPlayers = new GameObject[8];
	/// <summary>
	/// Board indices of the eight characters; resetLine and restartLevel block these tiles again
	/// after clearing isCrossed.
	/// </summary>
	public int[] avoidIntersect = new int[8];
	private bool LineDrawStarted;
	Vector3 RunStartPos;
	int lastRand;
	/// <summary>
	/// Tiles added to the drag in progress; they become isFinished when the pair is completed and
	/// are cleared by resetLine.
	/// </summary>
	public List<int> crossedIds = new List<int>();
	#region ShuffleRandomArray
	/// <summary>
	/// One string per layout, one character per board index in row-major order; LevelSteup reads
	/// only the first and last index of Y, R, B and G.
	/// </summary>
	string[] randTilesOrder = new string[]{
		"Y99999999999G99BGR9YR999B",
		"000RGR000000Y00000B0GBY00",
		"000RG0YBG0000000000B00R0Y",
		"Y0BRG00000000G00B00R0000Y",
		"B00Y0G0000Y0GB00R0R000000",
		"000R00YBG000Y0000000BGR00",
		"00000G00R0BRBY000000Y000G",
		"BYR00000000BG0000000GY00R",
		"BY00000G00R0B0000000RGY00",
		"00000YG0G0B00000YR0R0000B",
		"R000R0BGBY000000G000000Y0",
		"000000Y0B000B0000R0GRYG00",
		"00000RB0B0000G0G00Y0Y0R00",
		"R0GYBB000000G0000RY000000",
		"00000BG0G0R00000B0RY000Y0",
		"R000R000000BY0G0000Y0G00B",
		"000000R0R00000BB0G0YY000G",
		"00G0R0R00Y0B0B00Y0000000G",
		"B000Y000000RG0000B00GRY00",
		"000000B0BY00000GY0RG0000R",
		"00000G00R0YRBY00B0000000G",
		"YB00000GR0Y0B0000000RG000",
		"00R0GRB00YG0B00Y000000000",
		"0YB000G0000YR00GR0000000B",
		"00000RB0GR0YB0Y0G00000000",
		"RG00B00B00Y0000000G0YR000",
		"0R0000Y0B0RB000YG0G000000",
		"000000Y00000RY0GB0B000GR0",
		"G000B00Y0Y00B0R0R00G00000",
		"BG0Y00B0R00YG000R00000000",
		"G000Y00R00000Y00B0R00G00B",
		"00000RG0G00000000YB0BYR00",
		"00YRG0B000000000BRGY00000",
		"0000B0Y00Y000BR000G0GR000",
		"00000RY0Y0G00000BRB00G000",
		"BG00Y0R0YB000G0000R000000",
		"R0B00G00R00000000Y00YG00B",
		"BGYRY0000000000000R0BG000",
		"0000B0RY000000000Y00G0RGB",
		"0G00Y0Y00G0000RRB0B000000"
	};
	#endregion
	int[] randList = new int[40];
	int curLevel = 1;

	// Use this for initialization
	void Start () {
		shuffleAry = new int[randTilesOrder.Length];
		// shuffleAry holds indices into randTilesOrder; selectOrder walks it one level at a time.
		CommonManager.GenerateRandArray1(shuffleAry, shuffleAry.Length);
		bound = GameObject.Find("WorldBorder").GetComponent<Bounds>();
		// The delay lets the rest of Start assign Tiles and RunStartPos before LevelSteup uses
		// them.
		Invoke("LevelSteup",0.3f);
		Tiles = new GameObject[5,5];
		RunStartPos = RunObj.transform.position;

		for(int i = 0; i < 40; i++){
			randList[i] = i;
		}
		randList.ShuffleArray();
	}

	public void LevelSteup(){
		for(int i = 0; i < isFinished.Length; i++){
			isFinished[i] = false;
		}
		for(int i = 0; i < isCrossed.Length; i++){
			isCrossed[i] = false;
		}
		connectCount = 0;
		connect_txt.text = connectCount + " / 4";
		level_txt.text = curLevel.ToString ();
		TopPanelUI.Instance.UpdateLevel (1);
		string order = selectOrder ();

		// Pairs of endpoints in the order Y, Y, R, R, B, B, G, G; with a single occurrence of a
		// letter, IndexOf and LastIndexOf return the same index.
		int[] IndexPos = new int[8];
		IndexPos[0] = order.IndexOf ("Y");
		IndexPos[1] = order.LastIndexOf ("Y");
		IndexPos[2] = order.IndexOf ("R");
		IndexPos[3] = order.LastIndexOf ("R");
		IndexPos[4] = order.IndexOf ("B");
		IndexPos[5] = order.LastIndexOf ("B");
		IndexPos[6] = order.IndexOf ("G");
		IndexPos[7] = order.LastIndexOf ("G");

		//destroy old assets
		if(CharParent.Length () > 4){
			for(int i = 4; i < CharParent.Length (); i++){
				Destroy (CharParent.transform.GetChild (i).gameObject);
			}
		}
		// Completed lines are clones of LineTrail, which carry its "Finish" tag and the name
		// "LINE", so this finds only those.
		GameObject[] drawLines = GameObject.FindGameObjectsWithTag ("Finish");
		for(int i = 0; i < drawLines.Length; i++){
			if(drawLines[i].name == "LINE"){
				Destroy (drawLines[i].gameObject);
			}
		}
		// Hidden character tiles from the previous layout are shown again before the new endpoints
		// are chosen.
		for(int i = 0; i < BoxPositions.Length; i++){
			BoxPositions[i].SetActive(true);
			BoxPositions[i].name = "Pos-" + i.ToString ();
			CharPosList.Add (i);
		}

		int posId = 0;
		//Creating board matrix
		for(int i = 0; i < 5; i++){
			// posId runs 0 to 24, so index = row*5 + column.
			for(int j = 0; j < 5; j++){
				Tiles[i,j] = BoxPositions[posId];
				RowsAndColumns[posId] = i + "-" + j;
				RowsAndColumnVal[i,j] = posId;
				posId++;
			}
		}

		Vector3 boundPos = bound.bounds [4].transform.position;
		boundPos.z = ConnectBox.transform.position.z;
		ConnectBox.SetActive (true);
		int row = 0, colm = 0;
		// row is the prefab and colour id (Y 0, R 1, B 2, G 3) and colm walks IndexPos 0 to 7, so
		// each pass of the outer loop places one pair. Each endpoint tile is hidden and blocked so
		// a path cannot pass through it.
		for(int i = 0; i < 4; i++){
			for(int j = 0; j < 2; ++j){
				int CPID = IndexPos[colm];
				MainPlayers[colm] = createCharacter (row,BoxPositions[CPID].transform.position,CPID);
				BoxPositions[CPID].SetActive (false);
				isCrossed [CPID] = true;
				avoidIntersect[colm] = CPID;
				colm++;
			}
			row++;
		}
		nextBtn.SetActive (false);
	}

	private string selectOrder(){
		string sell;
		// levelCount wraps to 0 after shuffleAry.Length levels, so the layouts repeat in the same
		// order.
		sell = randTilesOrder [shuffleAry[levelCount]];
		levelCount++;
		if(levelCount >= shuffleAry.Length){
			levelCount = 0;
		}
		print (shuffleAry[levelCount]);
		return sell;
	}
	private GameObject createCharacter(int id, Vector3 Pos, int posID){
		GameObject charObj = Instantiate (PlayCharsPrefab[id]);
		charObj.transform.SetParent (CharParent.transform);
		charObj.transform.localScale = new Vector3 (0.6f,0.6f,0.6f);
		charObj.transform.position = Pos;
		// Update splits this name on '-': part 1 is the colour id matched by checkConnection, part
		// 2 the board index that becomes lastPlace.
		charObj.name = "CHAR-" + id + "-" + posID;
		return charObj;
	}

	void Update(){
		if (Input.GetMouseButtonDown (0)) {
			// Pressing on a character starts a drag: the trail is emptied, coloured for that
			// character, and its tile becomes the start of the path.
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector2.zero);
			if (hit.collider != null && hit.collider.name.Split ('-') [0] == "CHAR") {
				curChar = int.Parse (hit.collider.name.Split ('-') [1]);
				LineTrail.GetComponent<LineRenderer> ().positionCount = 0;
				LineTrail.GetComponent<LineRenderer> ().startColor = playerColor [curChar];
				LineTrail.GetComponent<LineRenderer> ().endColor = playerColor [curChar];
				LineTrail.GetComponent<LineRenderer> ().sortingLayerName = "Astroids";
				LastTile = hit.collider.gameObject;
				lastPlace = int.Parse (hit.collider.name.Split ('-') [2]);
				curCharObj = hit.collider.gameObject;
				LineDrawStarted = true;
			}

		}

		if (Input.GetMouseButton (0) && LineDrawStarted) {
			Vector3 mouseWP = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			mouseWP.z = LineTrail.transform.position.z;
			RunObj.transform.position = mouseWP;
			LineRenderer line = LineTrail.GetComponent<LineRenderer> ();
			line.numCapVertices = 5;
			line.numCornerVertices = 10;
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector2.zero);
			// Any non-character collider here is taken as a tile whose name part 1 is its board
			// index.
			if(hit.collider != null && hit.collider.name.Split('-')[0] != "CHAR"){
				int pointId = int.Parse(hit.collider.name.Split('-')[1]);
				if(!isCrossed[pointId]){
					createLine (pointId);
				}
			}
		}

		// Releasing on a character of the same colour completes the pair; releasing anywhere else
		// clears the unfinished path.
		if(Input.GetMouseButtonUp(0)){
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
			if (hit.collider != null) {
				if(hit.collider.name.Split ('-') [0] == "CHAR"){
					int connectId = int.Parse (hit.collider.name.Split ('-') [1]);
					if(checkConnection(connectId)){
						prevCharObj = curCharObj;
						curCharObj = hit.collider.gameObject;
						finishLine (int.Parse (hit.collider.name.Split ('-') [2]));
					}else{
						resetLine ();
					}
				}else{
					resetLine ();
				}
			}else{
				resetLine ();
			}
		}
	}

	/// <summary>
	/// Accepts only tiles next to lastPlace. Each step appends two points, the previous end and the
	/// new tile, so the trail holds every segment separately.
	/// </summary>
	private void createLine(int id){
		if(checkDiagonal(id) && checkMaxTile(id)){
			LineRenderer line = LineTrail.GetComponent<LineRenderer> ();
			line.positionCount++;
			line.SetPosition (line.positionCount - 1, LastTile.transform.position);
			line.positionCount++;
			line.SetPosition (line.positionCount - 1, BoxPositions[id].transform.position);
			LastTile = BoxPositions[id].gameObject;
			lastPlace = id;
			isCrossed [id] = true;
			crossedIds.Add (id);
		}
	}

	/// <summary>
	/// Same adjacency test as createLine but for the partner's tile. On success the trail is cloned
	/// as a permanent "LINE", both characters' colliders are switched off so they cannot start
	/// another drag, and score and star counts rise.
	/// </summary>
	private void finishLine(int id){
		if(checkMaxTile(id)){
			if(checkDiagonal(id)){
				LineRenderer line = LineTrail.GetComponent<LineRenderer> ();
				line.positionCount++;
				line.SetPosition (line.positionCount - 1, LastTile.transform.position);
				line.positionCount++;
				line.SetPosition (line.positionCount - 1, BoxPositions[id].transform.position);
				LastTile = BoxPositions[id].gameObject;
				lastPlace = id;
				isCrossed [id] = true;
				LineDrawStarted = false;
				curCharObj.GetComponent<CircleCollider2D> ().enabled = false;
				prevCharObj.GetComponent<CircleCollider2D> ().enabled = false;
				curCharObj = null;
				prevCharObj = null;
				GameObject Newline = Instantiate (LineTrail);
				Newline.transform.SetParent (LineTrail.transform.parent);
				Newline.transform.localScale = Vector3.one;
				Newline.transform.position = LineTrail.transform.position;
				Newline.name = "LINE";
				TopPanelUI.Instance.updateScore (10);
				TopPanelUI.Instance.addStar (1);
				checkLevelEnd ();
				// Runs after checkLevelEnd, and before resetLine so these tiles stay blocked when
				// it clears the others.
				for(int i = 0; i < crossedIds.Count; i++){
					isFinished[crossedIds[i]] = true;
				}
				resetLine ();
			}else{
				print ("1 Reset");
				isCrossed [id] = false;
				resetLine ();
			}
		}else{
			print ("2 Reset");
			isCrossed [id] = false;
			resetLine ();
		}
	}

	/// <summary>
	/// Unblocks every tile not in a finished line, then blocks the character tiles again, so an
	/// abandoned drag frees only its own tiles.
	/// </summary>
	private void resetLine(){
		LineTrail.GetComponent<LineRenderer> ().positionCount = 0;
		for(int i = 0; i < isCrossed.Length; i++){
			if(!isFinished[i]){
				isCrossed[i] = false;
			}
		}
		for(int i = 0; i < avoidIntersect.Length; i++){
			isCrossed[avoidIntersect[i]] = true;
		}
		for(int i = 0; i < crossedIds.Count; i++){
			if(!isFinished[crossedIds[i]]){
				isCrossed[crossedIds[i]] = false;
			}
		}
		crossedIds.Clear ();
		RunObj.transform.position = RunStartPos;
		LineDrawStarted = false;
	}

	/// <summary>
	/// Together with checkMaxTile this accepts only orthogonal neighbours. From index 7 (1-2): 8
	/// (1-3) shares the row and is one column away, accepted; 13 (2-3) shares neither row nor
	/// column, rejected here; 9 (1-4) shares the row but is two columns away, rejected by
	/// checkMaxTile.
	/// </summary>
	private bool checkDiagonal(int id){
		int lastRow = int.Parse (RowsAndColumns [lastPlace].Split ('-') [0]);
		int curRow = int.Parse (RowsAndColumns [id].Split ('-') [0]);
		int lastColm = int.Parse (RowsAndColumns [lastPlace].Split ('-') [1]);
		int curColm = int.Parse (RowsAndColumns [id].Split ('-') [1]);
		print ("Row: " + lastRow + " - " + curRow + " Column: " + lastColm + " - " + curColm);
		if(lastRow == curRow || lastColm == curColm){
			return true;
		}
		return false;
	}

	private bool checkMaxTile(int id){
		int lastRow = int.Parse (RowsAndColumns [lastPlace].Split ('-') [0]);
		int curRow = int.Parse (RowsAndColumns [id].Split ('-') [0]);
		int lastColm = int.Parse (RowsAndColumns [lastPlace].Split ('-') [1]);
		int curColm = int.Parse (RowsAndColumns [id].Split ('-') [1]);
		if(curRow == lastRow + 1 || curRow == lastRow - 1){
			return true;
		}else if(curColm == lastColm + 1 || curColm == lastColm - 1){
			return true;
		}
		return false;
	}

	/// <summary>
	/// curChar is the colour id of the character where the drag began.
	/// </summary>
	private bool checkConnection(int id){
		if(curChar == id){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clears all drawn lines and progress but keeps the same layout and characters, re-enabling
	/// their colliders.
	/// </summary>
	public void restartLevel(){
		GameObject[] drawLines = GameObject.FindGameObjectsWithTag ("Finish");
		for(int i = 0; i < drawLines.Length; i++){
			if(drawLines[i].name == "LINE"){
				Destroy (drawLines[i].gameObject);
			}
		}
		for(int i = 0; i < isFinished.Length; i++){
			isFinished[i] = false;
		}
		for(int i = 0; i < isCrossed.Length; i++){
			isCrossed[i] = false;
		}
		for(int i = 0; i < avoidIntersect.Length; i++){
			isCrossed[avoidIntersect[i]] = true;
		}
		RunObj.transform.position = RunStartPos;
		LineDrawStarted = false;

		for(int i = 0; i < 8; i++){
			MainPlayers[i].GetComponent<CircleCollider2D> ().enabled = true;
		}
		connectCount = 0;
		connect_txt.text = connectCount + " / 4";
	}
	public void nextLevel(){
		curLevel++;
		LevelSteup ();
	}
	/// <summary>
	/// connectCount is capped at 4, one per colour pair, and the next button appears once all four
	/// are joined.
	/// </summary>
	private void checkLevelEnd(){
		if(connectCount < 4){
			connectCount++;
		}
		connect_txt.text = connectCount + " / 4";
		if(connectCount >= 4){
			nextBtn.SetActive (true);
		}
	}
}
