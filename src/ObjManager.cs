/*
 * Keeps one scene object's references and values, and snapshots its local position once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjManager : MonoBehaviour {
    public GameObject obj;
    public GameObject btn;
    public Image myImg;
    public Animator myAC;

    public ParticleSystem myParticle;
    public int myID, myGroup, rewardPrice;
    public Vector3 myStartPos;
    public bool isDragable;
    public GameObject[] myParts;

    // Start is called before the first frame update
    void Start() {
        // This is the local position, relative to the parent, and it overwrites any Inspector
        // value set for this field.
        myStartPos = this.transform.localPosition;
    }

    // Update is called once per frame
    void Update() {
        
    }
}
