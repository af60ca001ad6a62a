/*
 * Turns a press-and-release of the mouse or a touch into one of four swipe events. Only the
 * direction counts, because the drag vector is normalized. A swipe is vertical when the x part is
 * within ±0.5 and horizontal when the y part is within ±0.5. Each direction fires only if its bool
 * is set and its event has persistent listeners. isDetecting switches all detection on or off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class SwipeControl : MonoBehaviour
{
    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;

    public bool Left;
    public bool Right;
    public bool Up;
    public bool Down;

    public bool isDetecting = true;

    public UnityEvent SwipeLeft;
    public UnityEvent SwipeRight;
    public UnityEvent SwipeUp;
    public UnityEvent SwipeDown;

    // Update is called once per frame
    void Update()
    {
        if(isDetecting)
        {

        if (Input.GetMouseButtonDown(0))
        {
            firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        if (Input.GetMouseButtonUp(0))
        {
            secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            // After normalizing, a drag of (30, 100) becomes about (0.29, 0.96) and counts as up.
            // A drag at exactly 45° gives about (0.71, 0.71), which is outside both bands, so
            // nothing fires. A zero-length drag normalizes to zero and also fires nothing.
            currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
            currentSwipe.Normalize();

            if (currentSwipe.y > 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f && Up)
            {
                // GetPersistentEventCount counts only listeners set in the inspector, so listeners
                // added in code with AddListener alone never fire.
                if (SwipeUp.GetPersistentEventCount() > 0)
                    SwipeUp.Invoke();
            }

            if (currentSwipe.y < 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f && Down)
            {
                if (SwipeDown.GetPersistentEventCount() > 0)
                    SwipeDown.Invoke();
            }

            if (currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f && Left)
            {
                if (SwipeLeft.GetPersistentEventCount() > 0)
                    SwipeLeft.Invoke();
            }

            if (currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f && Right)
            {
                if (SwipeRight.GetPersistentEventCount() > 0)
                    SwipeRight.Invoke();
            }
        }
        
        }
    }
}
