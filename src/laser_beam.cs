/*
 * Moves shots, asteroids and enemies. When isActive is set, the object moves right or left at
 * speed and is destroyed past rightEnd or leftEnd; it can also bob between GalaxyShooter's bounds
 * or be destroyed after falling below them. The trigger handler counts hits on "ASTROIDS" or
 * "ENEMY" only when the target is left of half the right bound plus 1.5, and it awards score or a
 * star.
 */
using UnityEngine;

public class laser_beam : MonoBehaviour {
	GalaxyShooter galaxy;

	public GameObject rightEnd;
	public GameObject leftEnd;
	public bool isActive = false;
	public bool isRight=true;
	public bool isLeft=false;
	public bool isFloating=false;
	bool isTop=true;
	bool isBottom=false;
	public float speed=10.0f;
	public bool isGravityDestroy = false;
	// Use this for initialization
	void Start () {
		galaxy = GameObject.Find ("GalaxyManager").GetComponent<GalaxyShooter> ();
	}
		
	// Update is called once per frame
	void Update () {
	
		if (isActive) {
			if (isRight) {
				transform.Translate (Vector3.right * Time.deltaTime * speed);

				if (transform.position.x > rightEnd.transform.position.x) {
					Destroy (gameObject);
				}
			}

			if (isLeft) {
				transform.Translate (Vector3.left* Time.deltaTime * speed);

				if (transform.position.x < leftEnd.transform.position.x) {
					Destroy (gameObject);
				}
			}

		}

		// Bobbing moves 0.03 units per frame, not scaled by deltaTime, and turns at 2 below
		// topBound and 1.5 above bottomBound.
		if (isFloating) {
			Vector3 newPos = transform.position;
			if (isTop) {
				if (transform.position.y < galaxy.topBound-2.0f) {
					newPos.y += 0.03f;
				} else {
					isTop = false;
					isBottom = true;
				}
			}

			if (isBottom) {
				if (transform.position.y > galaxy.bottomBound+1.5f) {
					newPos.y -= 0.03f;
				} else {
					isTop = true;
					isBottom = false;
				}
			}

			transform.position = newPos;
		}

		if (isGravityDestroy) {
			if (transform.position.y < galaxy.bottomBound -4.0f) {
				Destroy (gameObject);
			}
		}
	}
		
	void OnTriggerEnter2D(Collider2D obj)
	{

		print ("From Laser: " + obj.gameObject.name);

		string name = obj.gameObject.name;
		if (name == "ASTROIDS") {

			// For example, with rightBound 8, hits count only for targets left of x = 5.5.
			if (obj.gameObject.transform.position.x< (((galaxy.rightBound)/2)+1.5f)) {
					

				// The asteroid is made invisible and non-colliding rather than destroyed, and its
				// first two children are switched on in its place.
				obj.gameObject.GetComponent<SpriteRenderer> ().color = Color.clear;
				obj.gameObject.GetComponent<CircleCollider2D> ().enabled = false;
				obj.gameObject.transform.GetChild (0).gameObject.SetActive (true);
				obj.gameObject.transform.GetChild (1).gameObject.SetActive (true);

				TopPanelUI.Instance.updateScore (10);
			}

		}

		if (name == "ENEMY") {

			if (obj.gameObject.transform.position.x<(((galaxy.rightBound)/2)+1.5f)) {

				obj.gameObject.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
				obj.gameObject.GetComponent<Rigidbody2D> ().angularVelocity = 40.0f;
				obj.gameObject.transform.GetChild (2).gameObject.SetActive (true);
				obj.gameObject.transform.GetChild (3).gameObject.SetActive (true);
				obj.gameObject.transform.GetChild (4).gameObject.SetActive (true);

				TopPanelUI.Instance.addStar (1);
			}

		}
	}
}
