/*
 * While the left mouse button is held, moves this object to the pointer's world position. When
 * lockX or lockY is set, that axis stays at the position read 0.3 seconds after Start.
 */
using UnityEngine;

public class MoveObjectSwipe : MonoBehaviour {
	public bool lockX;
	public bool lockY;

	bool isDragging=false;
	float startX=0;
	float startY=0;

	// Use this for initialization
	void Start () {
		if (lockX || lockY) {
			Invoke ("getX", 0.3f);
		
		}
	}

	void getX()
	{
		startX = transform.position.x;
		startY = transform.position.y;
	}
		
	void Update()
	{
		if (Input.GetMouseButton (0)) {
			isDragging = true;
		} else {
			isDragging = false;
		}

		if (isDragging) {
			
			Vector2 wantsPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			if (lockX) {
				wantsPosition.x = startX;
			}

			if (lockY) {
				wantsPosition.y = startY;
			}
			transform.position = wantsPosition;
			
		}

	}

}
