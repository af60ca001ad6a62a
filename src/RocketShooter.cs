/*
 * Fires the laser template every 0.35 seconds with a sound and makes the newest shot's collider a
 * trigger half a second later. When this object's trigger meets an asteroid or an enemy, it lowers
 * GalaxyShooter's health by 0.2 and updates the health bar.
 */
using UnityEngine;

public class RocketShooter : MonoBehaviour {
	GalaxyShooter galaxySh;
	public GameObject laser;
	public GameObject Galaxy;
	GameObject curObj;
	// Use this for initialization
	void Start () {
	
		galaxySh = GameObject.Find ("GalaxyManager").GetComponent<GalaxyShooter> ();
		InvokeRepeating ("ShootEnemy", 0.0f, 0.35f);

	}

	void ShootEnemy()
	{ 
		GameObject lsr=Instantiate(laser);
		lsr.transform.SetParent (Galaxy.transform);
		lsr.transform.position = laser.transform.position;
		lsr.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
		lsr.SetActive (true);
		lsr.GetComponent<laser_beam> ().isActive =true;
		curObj = lsr;
		lsr.GetComponent<AudioSource> ().Play ();
		Invoke ("ActivateWeapon", .5f);
	}

	void ActivateWeapon()
	{
		curObj.GetComponent<CapsuleCollider2D> ().isTrigger = true;
	}
	void OnTriggerEnter2D(Collider2D obj)
	{


		string name = obj.gameObject.name;
		if (name == "ASTROIDS" || name == "ENEMY") {
			
			galaxySh.health -= 0.2f;

			galaxySh.healthUpdate ();

		}
	}
}
