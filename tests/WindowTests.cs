/*
 * These tests check window handling in MainWorkspace. Pressing key 1 spawns a copy of a window 20
 * units ahead of the camera. A left drag that starts on a window edge resizes that window while
 * its opposite edge stays fixed. Drags that start on the floor or on empty space change nothing.
 */
using UnityEngine;
using Xunit;

public class WindowTests
{
    static Transform MainWorkspace => GameObject.Find("MainWorkspace").transform;

    [Fact]
    public void KeyOneSpawnsOneCopyOfTheSecondWindowAheadOfTheCamera()
    {
        Example.Build();
        Example.Run("pan 0 10");
        Example.Run("frames 100");
        // The child count is taken first, so the spawned window is found at that index.
        int count = MainWorkspace.childCount;
        Example.Run("key 1 5");
        Assert.Equal(count + 1, MainWorkspace.childCount);

        Transform window = MainWorkspace.GetChild(count);
        // The copy keeps the camera's x and y and sits 20 units further along z, with scale 12 by
        // 8 by 1 and its own collider.
        Assert.Equal(Camera.main.transform.position + new Vector3(0, 0, 20), window.position);
        Assert.Equal(new Vector3(12, 8, 1), window.localScale);
        Assert.NotNull(window.GetComponent<BoxCollider>());
    }

    [Fact]
    public void DraggingAWindowEdgeResizesItWithTheOppositeEdgeFixed()
    {
        Example.Build();
        Transform window = GameObject.Find("Window1").transform;
        Example.Run("ldrag 392 540 492 540"); // its right part, dragged right
        Assert.InRange(window.localScale.x, 20f, 20.5f);
        // The left edge stays at x = -38 while the width grows to about 20.
        Assert.Equal(-38f, window.position.x - window.localScale.x / 2, 0.2f);
        Assert.Equal(9f, window.localScale.y);

        Example.Run("ldrag 250 623 250 580"); // its top part, dragged down
        Assert.InRange(window.localScale.y, 7f, 7.3f);
        // The bottom edge stays at y = 15.5 while the height shrinks to about 7.
        Assert.Equal(15.5f, window.position.y - window.localScale.y / 2, 0.2f);

        Vector3 scale = window.localScale;
        Example.Run("ldrag 960 20 990 60"); // the floor
        Example.Run("ldrag 960 1000 990 1040"); // nothing
        Assert.Equal(scale, window.localScale);
        // The floor keeps its 500 by 500 scale: dragging it does not resize it.
        Assert.Equal(new Vector3(500, 1, 500), GameObject.Find("Floor").transform.localScale);

        Transform other = GameObject.Find("Window2").transform;
        Example.Run("ldrag 1560 540 1900 540"); // its left part, dragged past its right edge
        Assert.InRange(other.localScale.x, 0.01f, 12f);
        // The right edge stays at x = 36, and the width stays positive and no larger than 12 even
        // when dragged past it.
        Assert.Equal(36f, other.position.x + other.localScale.x / 2, 0.01f);
    }
}
