/*
 * Reacts to 2D collisions and trigger entries in one of three roles chosen by id, either firing
 * the UnityEvents in steps or applying effects directly. Role 0 only watches triggers for an
 * object named Balloon. Role 1 handles platforms, crocodiles and star pickups. Role 2 handles
 * named walls and bats.
 */
using UnityEngine;
using UnityEngine.Events;

public class CollideControl : MonoBehaviour
{
    public int id;
    public Rigidbody2D myRig;
    public ParticleSystem starP, burstP;

    /// <summary>
    /// Indexed by role: roles 0 and 1 use only entry 0, and role 2 uses entries 0 and 1, so the
    /// array needs that many elements for the role in use.
    /// </summary>
    public UnityEvent[] steps;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter2D(Collision2D obj) {
        if (id == 1)
        {
            if (obj.gameObject.tag == "Platform")
            {
                steps[0].Invoke();
            }
            else if (obj.gameObject.tag == "Crocodile")
            {
                SettingsManager.Instance.BurstSnd();

                myRig.AddForce(new Vector2(0, 350));
                // Turning off the crocodile's box collider after the upward kick keeps the same
                // crocodile from colliding again.
                obj.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
        else if (id == 2) {
            if (obj.gameObject.name == "WallL" || obj.gameObject.name == "WallR") {
                steps[0].Invoke();
            }
            else if(obj.gameObject.name == "Bat1" || obj.gameObject.name == "Bat") {
                SettingsManager.Instance.PlayAtOnce(3);

                if (obj.gameObject.name == "Bat1") {
                    steps[1].Invoke();
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D obj) {
        if (id == 0)
        {
            if (obj.gameObject.name == "Balloon")
            {
                steps[0].Invoke();
            }
        }
        else if (id == 1) {
            if (obj.gameObject.tag == "Star") {
                print("Star");

                PlayStarParticle(obj.gameObject);

                TopPanelUI.Instance.addStar(1);

                Destroy(obj.gameObject);
            }
        }
    }

    void PlayStarParticle(GameObject obj) {
        
        starP.gameObject.SetPosition(obj);

        starP.Play();
    }
}
