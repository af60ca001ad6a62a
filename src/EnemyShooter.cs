/*
 * Fires a copy of the laser template every 0.4 seconds from Start onward, parents each copy under
 * Galaxy and switches on its laser_beam movement.
 */
using UnityEngine;

public class EnemyShooter : MonoBehaviour {
	public GameObject laser;
	public GameObject Galaxy;
	// Use this for initialization
	void Start () {
	InvokeRepeating("ShootPlayer",0.0f,0.4f);
	}
		
	void ShootPlayer()
	{ 
		GameObject lsr=Instantiate(laser);
		lsr.transform.SetParent (Galaxy.transform);
		lsr.transform.position = laser.transform.position;
		lsr.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
		lsr.SetActive (true);
		lsr.GetComponent<laser_beam> ().isActive =true;
	}
}
