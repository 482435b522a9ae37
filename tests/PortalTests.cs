/*
 * These tests check the portal between MainWorkspace and InnerWorkspace. Pinching through the
 * portal switches the WorkspaceController's current workspace and moves the main camera to the
 * receiver. On the way back, the camera offset is kept in InnerWorkspace.lastCameraPosition and
 * restored on the next entry. The portal camera renders into the portal surface's texture and
 * follows the player, shifted by the receiver and that stored offset.
 */
using UnityEngine;
using Xunit;

public class PortalTests
{
    static Vector3 CameraPosition => Camera.main.transform.position;
    static string CurrentWorkspace => GameObject.Find("GameManager").GetComponent<WorkspaceController>().currentWorkspace.name;
    static WorkspaceEntity InnerWorkspace => GameObject.Find("InnerWorkspace").GetComponent<WorkspaceEntity>();

    [Fact]
    public void PinchingThroughThePortalGoesIntoTheInnerWorkspaceAndBack()
    {
        Example.Build();
        Example.Run("pinch 0.5");
        // The second, stronger pinch carries the camera past the portal.
        Example.Run("pinch 1");
        Assert.Equal("InnerWorkspace", CurrentWorkspace);
        Vector3 inside = CameraPosition; // the reciever (1000, 20, 0) plus the offset past the portal
        Assert.Equal(new Vector3(1000, 20, 0), new Vector3(inside.x, inside.y, 0));
        Assert.InRange(inside.z, 0f, 8f);
        Example.Run("frames 50");
        // Once inside, the camera stays put for 50 frames.
        Assert.Equal(inside, CameraPosition);

        Example.Run("pan 0 3");
        Example.Run("frames 50");
        float y = CameraPosition.y;
        Example.Run("pinch -0.5");
        Example.Run("pinch -1");
        Assert.Equal("MainWorkspace", CurrentWorkspace);
        // Leaving returns the camera to its start at (0, 20, -30). The stored offset's y becomes
        // 20 - y, so re-entering restores the same height.
        Assert.Equal(new Vector3(0, 20, -30), CameraPosition);
        Assert.Equal(20 - y, InnerWorkspace.lastCameraPosition.y, 0.01f);

        Example.Run("pinch 0.5");
        Example.Run("pinch 1");
        Assert.Equal("InnerWorkspace", CurrentWorkspace);
        Assert.Equal(y, CameraPosition.y, 0.01f);
    }

    [Fact]
    public void PortalViewFollowsThePlayerShiftedByTheStoredOffset()
    {
        Example.Build();
        Texture texture = GameObject.Find("PortalSurface").GetComponent<MeshRenderer>().material.mainTexture;
        Assert.Same(GameObject.Find("PortalCamera").GetComponent<Camera>().targetTexture, texture);
        // The texture takes its size from the display, which the stub fixes at 1920 by 1080.
        Assert.Equal((1920, 1080), (texture.width, texture.height));

        InnerWorkspace.lastCameraPosition = new Vector3(0, -5, 0);
        Example.Run("pan -20 0");
        // The x term is the receiver's 1000, and the y term is the negated stored offset: -(-5) =
        // 5.
        Assert.Equal(CameraPosition + new Vector3(1000, 5, 0), GameObject.Find("PortalCamera").transform.position);
    }
}
