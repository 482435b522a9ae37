using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CameraControllerTests
{
    static Vector3 CameraPosition => Camera.main.transform.position;
    static CameraController Controller => GameObject.Find("Player").GetComponent<CameraController>();

    [Fact]
    public void PinchZoomsAlongForwardOnlyForANewValue()
    {
        Example.Build();
        Example.Run("pinch 0.5");
        float z = CameraPosition.z;
        Assert.InRange(z, -20.2f, -19.9f);
        Assert.Equal(ZoomState.ZoomIn, Controller.zoomState);

        Example.Run("pinch 0.5");
        Assert.InRange(CameraPosition.z - z, 0f, 0.1f);

        Example.Run("pinch -0.5");
        Assert.InRange(CameraPosition.z, -40.2f, -39.8f);
        Assert.Equal(ZoomState.ZoomOut, Controller.zoomState);
    }
}
