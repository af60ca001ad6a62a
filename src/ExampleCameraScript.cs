/*
 * Shows the remote device's camera on a material. It starts the webcam service, and once the
 * devices are known it picks the one at currentCamera's index. Each frame after that, it decodes
 * the latest image bytes into a texture assigned to cubeMaterial.
 */
using UnityEngine;
using Wireless_Remote;

public class ExampleCameraScript : MonoBehaviour
{
    //What camera to use
    public enum CurrentCamera { backCamera, frontCamera }
    /// <summary>
    /// Its value is used as an index into the devices array: backCamera is 0 and frontCamera is 1.
    /// </summary>
    public CurrentCamera currentCamera;
    //material to override with
    public Material cubeMaterial;
    //the webcam texture
    Texture2D tex;
    void Start()
    {
        //start the webcam service 
        WirelessInputController.StartWebcamService((devices) =>
        {
            // webcams are now ready of play, but if servern and client are on different platforms. Webcam devices can(it will happen) appear differently
            //this is why you should use the devices array to see what Webcams are availabe and decide which one to use (it mostly appears if server is IOS and Client is android /pc etc..)
            WirelessInputController.currentWebcamDevice = devices[(int)currentCamera];
            // A 1x1 placeholder, which LoadImage resizes to each decoded frame.
            tex = new Texture2D(1,1);
        });
    }

    // Update is called once per frame
    void Update()
    {
        //WebcamServiceReady becomes true once you have all the webcam data (it mostly appears if server is IOS and Client is android /pc etc..)
        if (WirelessInputController.WebcamServiceReady)
        {
            tex.LoadImage(WirelessInputController.DeviceData.WebcamTexture);
            cubeMaterial.mainTexture = tex;
        }
    }
}
