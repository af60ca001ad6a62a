/*
 * When tutorials are enabled, shows a paused instruction panel for the current level shortly after
 * start; PlayBtn hides it and restores normal time.
 */
using UnityEngine;

public class Instructions : MonoBehaviour {
    public GameObject MinigameIns;
    public GameObject[] InstrArry;
    public int LevelID;
    public bool IsTutorial;
	// Use this for initialization
	void Start () {
        // The delay runs on scaled time before any pause is applied, and SettingsManager.Instance
        // is read without a null check.
        Invoke("checkTutorial",0.3f);
    }

    public void PlayBtn()
    {
        print("Hello");
        Time.timeScale = 1;
        if(GamePaused.Instance!=null) GamePaused.Instance.isGamePaused = false;
        MinigameIns.SetActive(false);
        
    }	

    void checkTutorial()
    {
        if (SettingsManager.Instance.isTutorial)
        {
            Time.timeScale = 0;
            if (GamePaused.Instance != null) GamePaused.Instance.isGamePaused = true;
            MinigameIns.SetActive(true);
            // LevelID indexes InstrArry directly and must be below its length.
            InstrArry[LevelID].SetActive(true);
        }
    }
}
