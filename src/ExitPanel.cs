/*
 * Plays the panel's movein or moveout animation on request, and quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

[System.Serializable]
public partial class ExitPanel : MonoBehaviour {
		public GameObject Panel;
		public void ExitApp() {
			// Unity ignores this call inside the Editor.
			Application.Quit();
		}

		public void QuitPanel() {
			Panel.Play("moveout");
		}
		
		public void PanelIn() {
			Panel.Play("movein");
		}
		
		public void Update() {
				
		}
		
		public void Main() {
				
		}
}
