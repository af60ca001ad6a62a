/*
 * Forwards two public calls to events set in the inspector: AnimBegin fires steps[0] and AnimEnd
 * fires steps[1], so steps needs two entries.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimControl : MonoBehaviour {

	public UnityEvent[] 
		steps;

	// Use this for initialization
	void Start ()
    {
		
	}

	// Update is called once per frame
	void Update ()
    {
		
	}

	public void AnimBegin()
	{
		steps [0].Invoke ();
	}

	public void AnimEnd()
	{
		steps [1].Invoke ();
	}
}
