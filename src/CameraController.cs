using UnityEngine;

public class CameraController : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        var RemoteGyroData = WirelessInputController.DeviceData.GyroData;
        transform.rotation = Quaternion.Euler(RemoteGyroData);

    }
}
