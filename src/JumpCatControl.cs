/*
 * Drives the jumping cat: device tilt slides it sideways, landing on a platform marks that
 * platform as current and bounces the cat up, and star triggers are collected and counted.
 */
using UnityEngine;

public class JumpCatControl : MonoBehaviour
{
    public JumpManager jumpMngr;

    public GameObject jumpCat, idleCat;

    public ParticleSystem starParticle;

    ColliderActivator collAct;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
        // Horizontal speed is the tilt times 20 units per second, so a full tilt of 1 moves the
        // cat 20 units per second.
        gameObject.transform.Translate(new Vector3(Input.acceleration.x * Time.deltaTime * 20, 0, 0));
    }

    void OnCollisionEnter2D(Collision2D obj) {
        if (obj.gameObject.tag == "Platform") {
            collAct = obj.gameObject.GetComponent<ColliderActivator>();
            if (!collAct.isCurPlatform)
            {
                // Clearing every entry in the manager's list before flagging this platform leaves
                // at most one listed platform marked current.
                for (int i = 0; i < jumpMngr.platformList.Count; i++)
                {
                    jumpMngr.platformList[i].isCurPlatform = false;
                }

                collAct.isCurPlatform = true;
            }
            SettingsManager.Instance.JumpSnd();

            // The bounce speed scales with frame time: at 60 fps deltaTime is about 0.0167, which
            // gives about 6.25 units per second upward.
            gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.up * Time.deltaTime * 375;
        }
    }

    void OnTriggerEnter2D(Collider2D obj) {
        if (obj.gameObject.tag == "Star")
        {
            Destroy(obj.gameObject);
            TopPanelUI.Instance.addStar(1);

            PlayStarParticle(obj.gameObject);
        }
    }
    
    void StopCameraMove() {
        jumpMngr.StopCameraMove();
    }

    void PlayStarParticle(GameObject obj) {
        starParticle.gameObject.SetPosition(obj);
        starParticle.Play();
    }
}
