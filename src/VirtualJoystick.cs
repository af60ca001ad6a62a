/*
 * The on-screen joystick, v its instance. Pressing or dragging on the pad sets InputDirection to the
 * pointer's offset from the pad's centre over the pad's radius, no longer than 1; releasing sets it
 * back to zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VirtualJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {

	public static VirtualJoystick v;

	public Vector2 InputDirection;

	void Awake () {
		v = this;
	}

	public void OnPointerDown (PointerEventData data) {
		OnDrag (data);
	}

	public void OnDrag (PointerEventData data) {
		RectTransform pad = GetComponent<RectTransform> ();
		InputDirection = (data.position - (Vector2)pad.position) / (pad.sizeDelta.x / 2);
		if (InputDirection.magnitude > 1) {
			InputDirection = InputDirection.normalized;
		}
	}

	public void OnPointerUp (PointerEventData data) {
		InputDirection = Vector2.zero;
	}
}
