/*
 * Handles contacts for a player object used both by the runner, through little, and by a car game,
 * through car. Falling below y -5.5 restarts the runner once, guarded by isDead, which StartGame
 * clears. Touching a "Block" allows the next jump, "OBS" costs one life, and named pickups are
 * hidden or destroyed while the matching particle effect plays at their position.
 */
using UnityEngine;

public class RunnerCatCollision : MonoBehaviour {
	public LittleRunner little;
	public ParticleSystem StarPart,PetrolPart,burst;
	public hillcar car;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(little != null && !little.isDead){
			if(this.gameObject.transform.position.y < -5.5f){
				print ("dead");
				little.isDead = true;
				little.Restart ();
			}
		}
	}
	private void OnCollisionEnter2D(Collision2D obj){
		// The only place that sets isGrounded back to true after a jump.
		if(obj.gameObject.name == "Block" && little != null){
			little.isGrounded = true;
		}
		if(obj.gameObject.name == "OBS" && little != null){
			burst.Play ();
			SettingsManager.Instance.BurstSnd ();
			TopPanelUI.Instance.RemoveLife (1);
			Destroy (obj.gameObject);
		}
	}
	private void OnTriggerEnter2D(Collider2D obj){
		string objName = obj.gameObject.name;
		if(objName == "petrol"){
			if(PetrolPart != null){
				PetrolPart.transform.position = obj.gameObject.transform.position;
				PetrolPart.Play ();
				PetrolPart.GetComponent<AudioSource>().Play ();
			}
			obj.gameObject.SetActive (false);
			car.petrol = 1;
		}
		if(objName == "star"){
			if(StarPart != null){
				StarPart.transform.position = obj.gameObject.transform.position;
				StarPart.Play ();
				StarPart.GetComponent<AudioSource>().Play ();
			}
			obj.gameObject.SetActive (false);
			car.updateScore ();
		}
		if(obj.gameObject.name == "Floor"){
			car.petrol = 0;
			GameOver.Instance.ShowStarOnly (TopPanelUI.Instance.curStar);
		}
		if(objName == "rotatingStar"){
			StarPart.Play ();
			StarPart.gameObject.transform.position = obj.transform.position;
			TopPanelUI.Instance.addStar (1);
			// Adds a new star after the chain's last one, so the number of stars ahead stays the
			// same.
			little.createStars ();
			Destroy (obj.gameObject);
		}
	}
}
