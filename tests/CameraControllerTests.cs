/*
 * These tests check the player's camera controller. Each one rebuilds the example scene with
 * Example.Build and then drives it with Example.Run commands: pinch, wheel, pan, right drag and
 * plain frames. The results are read back from the main camera's position and from the
 * CameraController and BoxCollider on the object named Player. Every lookup is made by name on
 * each access, so it finds whatever the latest Build created.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CameraControllerTests
{
    static Vector3 CameraPosition => Camera.main.transform.position;
    static CameraController Controller => GameObject.Find("Player").GetComponent<CameraController>();
    static BoxCollider PlayerCollider => GameObject.Find("Player").GetComponent<BoxCollider>();

    [Fact]
    public void PinchZoomsAlongForwardOnlyForANewValue()
    {
        // Build resets the scene, so the positions asserted below do not depend on earlier tests.
        Example.Build();
        Example.Run("pinch 0.5");
        float z = CameraPosition.z;
        Assert.InRange(z, -20.2f, -19.9f);
        Assert.Equal(ZoomState.ZoomIn, Controller.zoomState);

        // Repeating the same pinch value moves the camera by at most 0.1, so only a changed value
        // zooms.
        Example.Run("pinch 0.5");
        Assert.InRange(CameraPosition.z - z, 0f, 0.1f);

        // A negative pinch moves the camera back to about z = -40 and switches the state to
        // ZoomOut.
        Example.Run("pinch -0.5");
        Assert.InRange(CameraPosition.z, -40.2f, -39.8f);
        Assert.Equal(ZoomState.ZoomOut, Controller.zoomState);
    }

    [Fact]
    public void PinchStopsInFrontOfAWindowAhead()
    {
        Example.Build();
        // The pan moves the camera sideways until a window lies ahead. The strong pinch then stops
        // at about z = -1 instead of going through the window.
        Example.Run("pan 28 0");
        Example.Run("pinch 5");
        Assert.InRange(CameraPosition.z, -1.2f, -0.9f);
    }

    [Theory]
    [InlineData("pinch -0.5", true)]
    [InlineData("wheel -120", true)]
    [InlineData("pan 5 0", true)]
    [InlineData("pinch 0.5", false)]
    public void ZoomingOutOrPanningTurnsTheColliderBackOn(string command, bool on)
    {
        Example.Build();
        Transform window = GameObject.Find("Window1").transform;
        // A window just behind the camera: the contact turns its collider off.
        window.position = CameraPosition - new Vector3(0, 0, 0.8f);
        Example.Run("frames 1");
        Assert.False(PlayerCollider.enabled);

        // Moving the window far away ends the contact, so the command alone decides whether the
        // collider comes back.
        window.position = new Vector3(-30, 20, 0);
        Example.Run(command);
        // Zooming out by pinch or wheel, or panning, turns the collider back on; zooming in leaves
        // it off.
        Assert.Equal(on, PlayerCollider.enabled);
    }

    [Fact]
    public void WheelZoomsWhileThePluginReportsAMouseScroll()
    {
        Example.Build();
        Example.Run("wheel 120");
        // Wheel 120 leaves the camera between z = -27 and -24 with the state ZoomOut, and wheel
        // -120 then puts it near -40 with the state ZoomIn.
        Assert.InRange(CameraPosition.z, -27f, -24f);
        Assert.Equal(ZoomState.ZoomOut, Controller.zoomState);

        Example.Run("wheel -120");
        Assert.InRange(CameraPosition.z, -40.2f, -39.8f);
        Assert.Equal(ZoomState.ZoomIn, Controller.zoomState);

        // After 100 frames the motion has settled. A tiny wheel value, plus a scroll set directly
        // on the mouse, then leaves z and the state unchanged for 30 frames.
        Example.Run("frames 100");
        float z = CameraPosition.z;
        Example.Run("wheel 0.005");
        Mouse.current.scroll.value = new Vector2(0, 120); // no mouse scroll from the plugin
        Example.Run("frames 30");
        Assert.Equal(z, CameraPosition.z);
        Assert.Equal(ZoomState.ZoomIn, Controller.zoomState);
    }

    [Fact]
    public void TrackpadPanMovesAlongRightAndUpAboveTheFloor()
    {
        Example.Build();
        // A pan to the left moves the camera toward +x, and a pan downward moves it up.
        Example.Run("pan -20 0");
        Assert.InRange(CameraPosition.x, 20f, 22f);
        Example.Run("pan 0 10");
        Assert.InRange(CameraPosition.y, 29f, 32f);
        // A large downward pan is clamped at y = 10, above the floor.
        Example.Run("pan 0 -500");
        Assert.Equal(10f, CameraPosition.y, 0.01f);

        Vector3 before = CameraPosition;
        // A pan this small moves nothing.
        Example.Run("pan 0.005 0");
        Assert.Equal(before, CameraPosition);
    }

    [Fact]
    public void RightDragGlidesAfterAFastReleaseUntilAContact()
    {
        Example.Build();
        Example.Run("rdrag 200 0"); // 8 units while held, then the glide
        // Starting from x = 0, the 8 held units plus the glide end between -18 and -14, so the
        // glide adds about 6 to 10 units.
        Assert.InRange(CameraPosition.x, -18f, -14f);

        float x = CameraPosition.x;
        Example.Run("rdrag 1 0"); // too slow to glide: 0.04 units while held, no more
        Assert.Equal(-0.04f, CameraPosition.x - x, 0.002f);

        // Touching a window's front: the contact stops the glide after one step.
        Controller.TeleportTo(new Vector3(-25, 20, -0.9f));
        Example.Run("rdrag 200 0");
        // The 8 held units take x from -25 to -33, and the single glide step adds between 1 and 2
        // more.
        Assert.InRange(CameraPosition.x, -35f, -34f);
    }
}
