/*
 * Watches the player. Falling below bottomBound calls RockJump.isDead once, with isCatDead as the
 * guard; touching a "star" collects it, and hitting "Land" resets the jump count.
 */
using UnityEngine;

public class StarCollision : MonoBehaviour {
	public RockJump rock;
	public GameObject bottomBound;
	bool isDead=false;

	void Update()
	{
		if (!rock.isCatDead) {
			if (gameObject.transform.position.y < bottomBound.transform.position.y) {

				rock.isCatDead = true;
				rock.isDead ();

			}
		}

	}



	void OnTriggerEnter2D(Collider2D obj)
	{
		if (obj.gameObject.name == "star") {

			Destroy (obj.gameObject);

			rock.addStarAndUpdate ();
		}
	}

	void OnCollisionEnter2D(Collision2D obj)
	{
		print (obj.gameObject.name);
		if (obj.gameObject.name == "Land") {
				rock.touchCount = 0;
				rock.isGrounded = true;
			
		}
	}
}
