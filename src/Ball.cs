/*
 * The ball of the slime match. isComp tells PlayerTwoSlime that the ball is on the computer's side,
 * right of centerPos, the marker at the net.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

	public GameObject centerPos;
	public bool isComp;

	void Update () {
		isComp = transform.position.x > centerPos.transform.position.x;
	}
}
