/*
 * Hides the assigned flower particle effects on wake, persists across scene loads, removes itself
 * when other Respawn-tagged objects exist, and shows and plays every effect on request.
 */
using UnityEngine;


public class FlowerParticle : MonoBehaviour
{
    public ParticleSystem[] FlowerP;
    
    // Use this for initialization
    void Start()
    {
       
    }

    private void Awake()
    {
        for (int i = 0; i < FlowerP.Length; i++)
        {
            FlowerP[i].gameObject.SetActive(false);
        }
        DontDestroyOnLoad(this.gameObject);
        // With two or more Respawn-tagged objects present, the loop below calls Destroy on this
        // object.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("Respawn");    
        if (objs.Length > 1)
        {  
            for (int i = 0; i < objs.Length; ++i)
            {
                if (i != 0)
                    Destroy(this.gameObject);
            }
        }
    }


    public void PlayFlowerParticle()
    {
        for (int i = 0; i < FlowerP.Length; i++)
        {
            // Awake deactivated each effect, so its object is reactivated before Play.
            FlowerP[i].gameObject.SetActive(true);
            FlowerP[i].Play();
        }
    }

}
