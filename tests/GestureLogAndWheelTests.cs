/*
 * Two checks on the standard-error log. First, the trackpad plugin writes a start line, one line
 * per new pinch and one pan line every frame. Second, holding an arrow key drives the wheel
 * material's _MotionAmount, clamped to plus or minus 0.25.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GestureLogAndWheelTests
{
    [Fact]
    public void TrackpadGesturesLogsEachNewPinchAndThePanEveryFrame()
    {
        TextWriter standardError = Console.Error;
        var log = new StringWriter();
        // Standard error is captured into a string and restored before the assertions.
        Console.SetError(log);
        Example.Build(); // one frame
        Example.Run("pinch 0.3");
        Example.Run("pinch 0.3");
        Example.Run("pinch 0.0005");
        Example.Run("pan 2 3");
        Console.SetError(standardError);

        string[] lines = log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal("Started Trackpad Plugin", lines[0]);
        // The repeated 0.3 is logged once, and 0.0005 is not logged at all.
        Assert.Equal(new[] { "Pinch Zoom: 0.3" }, lines.Where(l => l.StartsWith("Pinch")));
        // That is Build's one frame plus 30 frames for each of the four commands, and each frame
        // logs a pan, even an empty one.
        Assert.Equal(1 + 90 + 30, lines.Count(l => l.StartsWith("Pan Gesture: (")));
        Assert.Equal(30, lines.Count(l => l == "Pan Gesture: (2, 3)"));
    }

    [Fact]
    public void HoldingUpOrDownSpinsTheWheelWithItsMotionClamped()
    {
        Example.Build();
        Material material = GameObject.Find("Wheel").GetComponent<MeshRenderer>().material;
        float Motion() => material.GetFloat(Shader.PropertyToID("_MotionAmount"));
        Example.Run("key up 10");
        // Ten frames give 0.1, or 0.01 per frame. Thirty more would reach 0.4 but stop at 0.25,
        // and 90 frames down stop at -0.25.
        Assert.Equal(0.1f, Motion(), 0.001f);
        Example.Run("key up 30");
        Assert.Equal(0.25f, Motion());
        Example.Run("key down 90");
        Assert.Equal(-0.25f, Motion());
    }
}
