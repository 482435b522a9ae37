/*
 * Starts the native trackpad plugin and each frame logs its gesture values.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class TrackpadGestures : MonoBehaviour
{
    [DllImport("UnityTrackpadPlugin")]
    private static extern void StartTrackpadPlugin();

    [DllImport("UnityTrackpadPlugin")]
    private static extern float GetMagnificationDelta();

    [DllImport("UnityTrackpadPlugin")]
    private static extern float GetPanDeltaX();

    [DllImport("UnityTrackpadPlugin")]
    private static extern float GetPanDeltaY();

    private float lastZoom;
    private CameraController cameraController;

    void Start()
    {
        StartTrackpadPlugin();
        Debug.Log("Started Trackpad Plugin");
        cameraController = GetComponent<CameraController>();

    }

    void Update()
    {
        float zoomDelta = GetMagnificationDelta();
        float deltaX = GetPanDeltaX();
        float deltaY = GetPanDeltaY();

        // Pinch is logged only above 0.001 and when it differs from the last logged value; pan is
        // logged every frame.
        if (Mathf.Abs(zoomDelta) > 0.001f && zoomDelta != lastZoom)
        {
            lastZoom = zoomDelta;
            Debug.Log("Pinch Zoom: " + zoomDelta);
        }
        Debug.Log(string.Format("Pan Gesture: ({0}, {1})", deltaX, deltaY));
    }
}
