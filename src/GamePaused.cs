/*
 * The pause panel, found by tag "GamePaused" and as Instance. It slides in and out as an ExitPanel;
 * TopPanelUI and Instructions keep isGamePaused, score and highScore on it.
 */
using UnityEngine;

public class GamePaused : ExitPanel {

	public static GamePaused Instance;

	public bool isGamePaused;
	public int score;
	public int highScore;

	void Awake () {
		Instance = this;
	}
}
