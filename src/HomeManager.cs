/*
 * Runs the home screen intro. The title starts at zero scale, pops up after 0.3 s, then bobs up
 * and down. Each moveObj is tweened with a bounce to the endPose at the same index, one after
 * another with per-object delays. Each tween names EnableFloating with its index as its callback;
 * that records the object's resting height and lets Update bob it too. Once every move has
 * started, a random child particle system of particleP plays every 0.2 s.
 */
using UnityEngine;
using System.Collections;

public class HomeManager : MonoBehaviour {
	public GameObject Title;
	public GameObject particleP;
	
	public bool isTitleAnim;
	public GameObject[] moveObjs;
	public GameObject[] endPoses;
	public float[] nextMoveObjDelayies;
	 
	public ParticleSystem[] particles;
	private float posY;
	private float[] floatYs;
	private bool[] isfloatAnim;
	private SettingsManager settingMngr;
	
	void Start () {
		if (isTitleAnim) {
			if (Title != null) {
				Title.SetScale(0);
				posY = Title.GetPosition().y;
			}
			Invoke("AnimateIntro", 0.3f);
		}
		// These are sized to moveObjs, and endPoses and nextMoveObjDelayies are read by the same
		// index, so all three arrays need at least moveObjs.Length entries.
		floatYs = new float[moveObjs.Length];
		isfloatAnim = new bool[moveObjs.Length];
		if (particleP != null) {
			particles = new ParticleSystem[particleP.Length()];
			for (int i = 0; i < particles.Length; i++) {
				particles[i] = particleP.transform.GetChild (i).
					GetComponent<ParticleSystem> ();
			}
		}
		if (moveObjs.Length > 0) {
			StartCoroutine (StartMoveObjsMove ());
		}
	}
	IEnumerator StartMoveObjsMove () {
		for (int i = 0; i < moveObjs.Length; i++) {
			moveObjs [i].moveToEffect (moveObjs [i], endPoses [i], iTween.EaseType.easeOutBounce, 1.5f, gameObject, "EnableFloating", i);
			yield return new WaitForSeconds (nextMoveObjDelayies [i]);
		}
		if (particles.Length > 0) {
			InvokeRepeating ("ParticleControl", 0.2f, 0.2f);
		}
	}
	void ParticleControl () {
		particles [Random.Range (0,particles.Length)].Play ();
	}
	void AnimateIntro () {
		if (Title != null) {
			Title.popUp(0, 1, 1.5f);
		}
	}
	void EnableFloating (int n) {
		floatYs [n] = moveObjs [n].GetPosition().y;
		isfloatAnim [n] = true;
	}
	void Update () {
		if (isTitleAnim) {
			if (Title != null) {
				// The bob swings 0.5 units either side of the stored height and uses sin(2t),
				// giving one full cycle about every 3.14 s.
				Title.SetPosition (Title.GetPosition().x, posY + .5f * Mathf.Sin (2.0f * Time.time), Title.GetPosition().z);
			}
		}
		for (int i = 0; i < moveObjs.Length; i++) {
			if (isfloatAnim.Length > 0 && isfloatAnim[i]) {
				// An object bobs only after its tween has called EnableFloating, so it never jumps
				// before it reaches its end pose.
				moveObjs [i].SetPosition (moveObjs[i].GetPosition().x, floatYs[i] + .5f * Mathf.Sin (2.0f * Time.time), moveObjs[i].GetPosition().z);
			}
		}
	}
}
