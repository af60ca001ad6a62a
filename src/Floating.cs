using UnityEngine;

public class Floating : MonoBehaviour {
    private float posY;

	// Use this for initialization
	void Start () {
        posY = this.gameObject.GetPosition().y;
	}
	
	// Update is called once per frame
	void Update ()
    {
        this.gameObject.SetPosition(this.gameObject.GetPosition().x, posY + .5f * Mathf.Sin(.7f * Time.time), this.gameObject.GetPosition().z);
    }
}
