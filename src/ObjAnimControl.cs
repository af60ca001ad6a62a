/*
 * Lets animation events play a sound by index through PlayAtOnce on the SettingPanel's
 * SettingsManager.
 */
using UnityEngine;

public class ObjAnimControl : MonoBehaviour {
	public SettingsManager settingsMngr;
	void Start () {
		settingsMngr = GameObject.Find ("SettingPanel").GetComponent<SettingsManager> ();
	}
	void Update () {
	}
	public void PlaySound (int n) {
		settingsMngr.PlayAtOnce (n);
	}
}
