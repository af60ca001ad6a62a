/*
 * Places five scene objects at the world positions of the main camera's screen corners and centre
 * once, at start, and keeps those positions in BoundPos.
 */
using UnityEngine;

public class Bounds : MonoBehaviour {

	public GameObject[] bounds;	
	public Vector3[] BoundPos;
	void Start () {
        // Entries 0 to 4 are written directly, so bounds needs at least five objects; fewer throws
        // an index error, and extras stay unplaced.
        BoundPos=new Vector3[bounds.Length];
        BoundPos[0] = Camera.main.ScreenToWorldPoint(new Vector3(0, 0,0));
        BoundPos[1] = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
        BoundPos[2] = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        BoundPos[3] = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0));
        BoundPos[4] = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height/2, 0));

        bounds[0].transform.position = BoundPos[0];
        bounds[1].transform.position = BoundPos[1];
        bounds[2].transform.position = BoundPos[2];
        bounds[3].transform.position = BoundPos[3];
        bounds[4].transform.position = BoundPos[4];
    }
	
	
}
