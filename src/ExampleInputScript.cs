/*
 * Lets touches from the remote device drag 3D objects. A touch that begins over a collider selects
 * its object, a moving touch places it under the finger at its current depth, and an ending touch
 * drops it. All touches share one selection, so whichever touch changes it last wins.
 */
using UnityEngine;
using Wireless_Remote;

public class ExampleInputScript : MonoBehaviour
{
    GameObject selectedGameObject;
    void Update()
    {
        //cache touch data
        WirelessTouch[] wirelessTouches = WirelessInputController.DeviceData.TouchData;
        for (int i = 0; i < wirelessTouches.Length; i++)
        {
            //Do you standard handeling of touches
            if (wirelessTouches[i].phase == TouchPhase.Began)
            {
                // Construct a ray from the current touch coordinates
                selectedGameObject = CastRay(wirelessTouches[i].position);
            }
            else if (wirelessTouches[i].phase == TouchPhase.Moved)
            {
                // Make sure something is currently selected
                if (selectedGameObject != null)
                {
                    // z is the camera-to-object z gap, so ScreenToWorldPoint returns a point at
                    // the object's current depth. For a camera at z -10 and an object at 0, this
                    // gap is 10.
                    selectedGameObject.transform.position = GetWorldPosFromScreenSpace(new Vector3(wirelessTouches[i].position.x, wirelessTouches[i].position.y, Mathf.Abs(Camera.main.transform.position.z - selectedGameObject.transform.position.z)));
                }
            }
            else if (wirelessTouches[i].phase == TouchPhase.Ended)
            {
                selectedGameObject = null;
            }
        }

    }
    Vector3 GetWorldPosFromScreenSpace(Vector3 screenSpacePos)
    {
        return Camera.main.ScreenToWorldPoint(screenSpacePos);
    }

    GameObject CastRay(Vector2 screenPosition)
    {
        // Construct a ray from the current touch coordinates
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        RaycastHit rayCastHit;
        // Physics.Raycast only hits 3D colliders, so an object with only a 2D collider is never
        // selected.
        if (Physics.Raycast(ray, out rayCastHit))
        {
            // Return the hit object
            return rayCastHit.transform.gameObject;
        }
        else
        {
            return null;
        }
    }
}
