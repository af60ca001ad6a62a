/*
 * Rolls a 3D rigidbody by the remote device's tilt: accelerometer x drives world x, and
 * accelerometer y drives world z.
 */
using UnityEngine;

public class BallController : MonoBehaviour
{

    public Rigidbody myRig;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 accelerationInput = WirelessInputController.DeviceData.AcceleroData;
        Vector3 tempVector = Vector3.zero;
        
        tempVector.x = accelerationInput.x;
        tempVector.z = accelerationInput.y;
           
        // VelocityChange ignores mass and is applied every Update, so a reading of (0.2, -0.1)
        // adds (0.2, 0, -0.1) to the velocity each frame.
        myRig.AddForce(tempVector, ForceMode.VelocityChange);
    }
}
