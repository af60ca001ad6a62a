/*
 * Controls the shared top bar, exposed as the static Instance set in Awake. Start shows one of two
 * panels: panel 0 in ordinary scenes, or panel 1 in mini-games, with optional level, score and
 * life sections. Start then loads the stored star total and the per-scene high score. Score, star
 * and life changes all end in displayScoreAndStar, which refreshes the texts and hearts. Stars are
 * kept under "StarCount" and high scores under "HighScore" plus the scene name. The class also
 * opens the store panel while pausing the game or stopping the cat, spawns coin effects and spends
 * stars on a reward unlock.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
public class TopPanelUI : MonoBehaviour
{

    /// <summary>
    /// Found by tag in Start and may stay null when no such object exists; score updates check for
    /// that.
    /// </summary>
    GamePaused pause;

    public GameObject life;
    public GameObject level;
    public GameObject score;
    public GameObject IAP_Panel;
    public GameObject outOfPanel;
	public GameObject[] heart;
	public GameObject[] panels;

	public int curScore;
	public int totalStar;
	public int highScore;
	public int curLevel;
	public int curStar;

	public Text score_txt;
	public Text level_txt;
	public Text star_txt1;
	public Text star_txt2;

	public bool IsMiniGame;
	public bool isLevel;
	public bool isLife;
	public bool isScore;

	public GameObject removeAdsBtn;
	public GameObject unlockall_btn;

	public GameObject coinPrefab;
	public GameObject starPrefab;

	GameObject parentObj;

	/// <summary>
	/// Only element 0 is raised, when UnlockDressupReardWithCoin succeeds.
	/// </summary>
	public UnityEvent[] RewardUnlocks;

	public static TopPanelUI Instance;

	/// <summary>
	/// 2 shows three full hearts; each lost life dims one, and going below 0 shows game over.
	/// </summary>
	public int curLife = 2;

	public SettingsManager settingsMngr;

	void Awake() {
		// Assigned in Awake so other scripts can reach it from their own Start; the last instance
		// to wake replaces earlier ones.
		Instance = this;

		if (PlayerPrefs.GetInt ("GAME_NOADS", 0) == 1) {
			removeAdsBtn.EnableDrag (false);
		}

		if (PlayerPrefs.GetInt ("GAME_UNLOCK", 0) == 1) {
			removeAdsBtn.EnableDrag (false);
			unlockall_btn.EnableDrag (false);
		}
	}

	void Start()
	{
		GameObject rewardBtn = GameObject.Find ("Reward Btn");
		GameObject desingBtn = GameObject.Find ("Design Btn");
		GameObject temp = GameObject.Find ("SettingPanel");

		if (rewardBtn != null) {
			rewardBtn.SetActive (false);
		}

		// Outside mini-games, the design button takes the place of the hidden reward button.
		if (desingBtn != null && !IsMiniGame && rewardBtn != null) {
			desingBtn.transform.position = rewardBtn.transform.position;
		}

		if (temp != null) {
			settingsMngr = temp.GetComponent<SettingsManager>();
		}

		if (GameObject.FindGameObjectWithTag ("GamePaused") != null) {
			pause = GameObject.FindGameObjectWithTag ("GamePaused").GetComponent<GamePaused> ();

		}

		// All panels are hidden first so that exactly one ends up visible; this needs at least two
		// entries.
		for (int i = 0; i < panels.Length; i++) {
			panels [i].SetActive (false);
		}

		if (IsMiniGame) {
			panels [1].SetActive (true);

			if (isLevel) {
				level.SetActive (true);
			} else {
				level.SetActive (false);
			}

			if (isScore) {
				score.SetActive (true);
			} else {
				score.SetActive (false);
			}

			if (isLife) {
				life.SetActive (true);
			} else {
				life.SetActive (false);
			}

		} else {
			
			panels [0].SetActive (true);
			
		}
		// Runs after pause is looked up, so the stored high score can be passed to it.
		preCheckScoreAndStar ();

	}

    public void GoToHome()
    {
        SceneManager.LoadScene("Bedroom");
    }

    public void GoToStoryWorld()
    {
		SceneManager.LoadScene("StoryLevel");
    }

    public void GoToMiniGames()
    {
		SceneManager.LoadScene("MiniGameMenu");

    }

	public void PauseGame()
	{
		pause.PanelIn ();
	}

     

    public void StoreBtnClick()
    {

		if (GamePaused.Instance != null) {
			// GamePaused takes priority; the cat is stopped only when there is no GamePaused
			// instance.
			Time.timeScale = 0;
			GamePaused.Instance.isGamePaused = true;

		} else if (CatBehaviour.Instance != null) {
			CatBehaviour.Instance.isWalkable = false;
		}
        IAP_Panel.SetActive(true);


    }

	public void closeIAPPanel()
	{
		
		if (GamePaused.Instance != null) {
			Time.timeScale = 1;
			GamePaused.Instance.isGamePaused = false;
		} else if (CatBehaviour.Instance != null) {
			CatBehaviour.Instance.isWalkable = true;
		}
        IAP_Panel.SetActive(false);
		

	}

	public void openIAPPanel()
	{
		
		if (GamePaused.Instance != null) {
			Time.timeScale = 0;
			GamePaused.Instance.isGamePaused = true;
		} else if (CatBehaviour.Instance != null) {
			CatBehaviour.Instance.isWalkable = false;
		}
		IAP_Panel.SetActive(true);
		outOfPanel.SetActive (false);

	}

	public void openOutOfPanel()
	{
		outOfPanel.SetActive (true);
	}
		


    public void vibrate()
    {
        if (SettingsManager.Instance.isVibrate)
        {
            Handheld.Vibrate();
        }

    }

	//update values 

	public void updateScore(int s)
	{
		curScore += s;
		// The high score is saved as soon as it is beaten; for example, with a high score of 40, a
		// current score of 30 plus 25 becomes 55 and is stored.
		if (curScore > highScore) {

			highScore = curScore;
			PlayerPrefs.SetInt ("HighScore" + SceneManager.GetActiveScene ().name, highScore);

			if (pause != null) {
				pause.highScore = highScore;
			}

		}

		if (pause != null) {
			pause.score = curScore;
		}

		displayScoreAndStar ();

	}

	public void updateStar(int s)
	{
		totalStar += s;
		PlayerPrefs.SetInt ("StarCount", totalStar);
		displayScoreAndStar ();
	}

	public void addStar(int starCount) 
	{
		// curStar counts the stars won in this scene for the game over screen, while totalStar is
		// the saved balance.
		curStar += starCount;
		updateStar (starCount);
		SettingsManager.Instance.StarSnd ();
	}

	public void removeStar(int starCount) 
	{
		// Has no floor of its own; UnlockDressupReardWithCoin checks the balance before calling
		// it.
		totalStar -= starCount;
		PlayerPrefs.SetInt ("StarCount", totalStar);
		displayScoreAndStar ();

	}

	public void UpdateLevel(int n)
	{
		curLevel += n;
		level_txt.text = curLevel.ToString ();
	}

	public void RemoveLife(int s)
	{
		curLife -= s;
		displayScoreAndStar ();
		// Starting from 2, the third lost life brings curLife to -1 and ends the game.
		if (curLife < 0) {
			GameOver.Instance.ShowStarOnly (curStar);

		}
	}

	public void preCheckScoreAndStar() {
		// With nothing saved, the balance starts at 500.
		totalStar = PlayerPrefs.GetInt ("StarCount", 500);
        highScore = PlayerPrefs.GetInt("HighScore" + SceneManager.GetActiveScene().name, 0);
		if (pause != null) {
			pause.highScore = highScore;
			pause.score = curScore;
		}
		print ("HighScore" + SceneManager.GetActiveScene ().name + " / " + highScore);

        
		displayScoreAndStar ();
	}

	void displayScoreAndStar() {
		star_txt1.text = totalStar.ToString ();
		star_txt2.text = totalStar.ToString ();

		score_txt.text = curScore.ToString ();

		if (life.activeSelf) {
			// Hearts are reset to full, then dimmed from the end: at 1 heart 2 is dimmed, at 0
			// hearts 1 and 2, and at -1 all three, so at least three entries are needed.
			for (int i = 0; i < heart.Length; i++) {
				heart [i].setAlpha (1);
			}
			if (curLife == 2) {

				for (int i = 0; i < heart.Length; i++) {
					heart [i].setAlpha (1);
				}
			} else if (curLife == 1) {

				heart [0].setAlpha (1);
				heart [1].setAlpha (1);
				heart [2].setAlpha (0.5f);
			} else if (curLife == 0) {

				heart [0].setAlpha (1);
				heart [1].setAlpha (0.5f);
				heart [2].setAlpha (0.5f);
			} else if (curLife == -1) {

				heart [0].setAlpha (.5f);
				heart [1].setAlpha (.5f);
				heart [2].setAlpha (.5f);

			}

		}


	}

	public void claimCoins(GameObject obj, int count = 1)
	{
		addStar (count);

		// A temporary parent under the first child holds the coins and is destroyed with them
		// after 1 second.
		parentObj = new GameObject ("Parent");
		parentObj.transform.SetParent (transform.GetChild (0).transform);
		parentObj.SetScale (1);
		parentObj.SetPosition (Vector3.zero);

		// The upper bound is redrawn on every pass, between 6 and 14.
		for(int i=0; i< UnityEngine.Random.Range(6, 15); i++)		
		{
			GameObject _objStar = Instantiate(coinPrefab);
			_objStar.transform.SetParent (parentObj.transform);
			print ("Obj PoS: " + obj.name);
			Vector3 _closePos = obj.GetPosition ();

			// Coins scatter up to 2 units sideways and 0.5 units vertically around obj.
			_closePos.x += UnityEngine.Random.Range (-2f, 2f);
			_closePos.y += UnityEngine.Random.Range (-0.5f, 0.5f);

			_objStar.SetPosition (_closePos);
			_objStar.SetScale(UnityEngine.Random.Range (0.6f, 0.8f));
			_objStar.SetActive (true);
			_objStar.name = "Coins";

			var t = UnityEngine.Random.Range (0.3f, 1f);
			// Each coin heads for coinPrefab over its own random duration of 0.3 to 1 second.
			_objStar.moveTo(_objStar, coinPrefab, t);
			_objStar.scaleTo (coinPrefab.transform.localScale.x, coinPrefab.transform.localScale.y, 0.4f, t);

		}

		Destroy (parentObj, 1f);

	}


	public void UnlockDressupReardWithCoin(GameObject obj)
	{

		// The saved balance is compared with the price from the object's ObjManager.
		int t = PlayerPrefs.GetInt ("StarCount", 500);
		int star = obj.GetComponent<ObjManager> ().rewardPrice;

		if (t >= star) {

			removeStar (star);
			RewardUnlocks [0].Invoke ();

		} else {
			
			openOutOfPanel ();
		}

		print (PlayerPrefs.GetInt ("StarCount", 500));

	}

}
