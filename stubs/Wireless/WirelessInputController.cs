// Stand-in for the wireless-remote asset that talks to a phone, which can't be had here. The phone's
// data is what the host sets in DeviceData, as the phone would send it; the webcam service offers the
// phone's two cameras, back then front.
using System;
using UnityEngine;
using Wireless_Remote;

public static class WirelessInputController
{
    public static class DeviceData
    {
        public static Vector3 AcceleroData;
        public static Vector3 GyroData;
        public static WirelessTouch[] TouchData = new WirelessTouch[0];
        public static byte[] WebcamTexture;
    }

    public static WirelessWebcamDevice currentWebcamDevice;
    public static bool WebcamServiceReady;

    public static void StartWebcamService(Action<WirelessWebcamDevice[]> onDevices)
    {
        onDevices(new[] { new WirelessWebcamDevice { name = "back" }, new WirelessWebcamDevice { name = "front" } });
        WebcamServiceReady = true;
    }
}

namespace Wireless_Remote
{
    public enum TouchPhase { Began, Moved, Ended }

    public struct WirelessTouch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public sealed class WirelessWebcamDevice
    {
        public string name;
    }
}
