/*
 * The game's sounds and settings, on the object named "SettingPanel" and reachable as Instance.
 * PlayAtOnce and the named sounds play their clip once on soundSource. PlayParticleSnd loops one of
 * particleClips on particleSource (the long sounds of tools, taps, stoves and machines) until
 * StopSounds.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour {

	public static SettingsManager Instance;

	public bool isTutorial;
	public bool isVibrate;

	public AudioSource soundSource;
	public AudioSource particleSource;

	public AudioClip[] clips;
	public AudioClip[] particleClips;
	public AudioClip btnClickClip;
	public AudioClip dropClip;
	public AudioClip revealClip;
	public AudioClip levelFinishClip;
	public AudioClip starClip;
	public AudioClip jumpClip;
	public AudioClip burstClip;
	public AudioClip slideClip;

	void Awake () {
		Instance = this;
	}

	public void PlayAtOnce (int n) {
		soundSource.PlayOneShot (clips [n]);
	}

	public void BtnClickSnd () {
		soundSource.PlayOneShot (btnClickClip);
	}

	public void DropSnd () {
		soundSource.PlayOneShot (dropClip);
	}

	public void RevealSnd () {
		soundSource.PlayOneShot (revealClip);
	}

	public void LevelFinishSnd () {
		soundSource.PlayOneShot (levelFinishClip);
	}

	public void StarSnd () {
		soundSource.PlayOneShot (starClip);
	}

	public void JumpSnd () {
		soundSource.PlayOneShot (jumpClip);
	}

	public void BurstSnd () {
		soundSource.PlayOneShot (burstClip);
	}

	public void SlideSnd () {
		soundSource.PlayOneShot (slideClip);
	}

	public void PlayParticleSnd (int n) {
		particleSource.clip = particleClips [n];
		particleSource.loop = true;
		particleSource.Play ();
	}

	public void StopSounds () {
		particleSource.Stop ();
	}
}
