// The start: plays Unity's part for the scripts in src/. It builds the scene in code, as Unity's
// loader would from the scene file, then runs frames from commands on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.InputSystem;

public static class Example
{
    /// <summary>
    /// Writes one value of the native trackpad plugin, at one of the channel indexes below. Those
    /// values live in the plugin, outside the scene, so Build zeroes all four, and pan and wheel
    /// set theirs back to 0 when they end.
    /// </summary>
    [DllImport("UnityTrackpadPlugin")]
    private static extern void SetTrackpadValue(int index, float value);

    private const int Magnification = 0, PanX = 1, PanY = 2, MouseScroll = 3;

    public static void Main()
    {
        // Build ends with one frame, so every behaviour has had Awake, OnEnable and Start before
        // the texture is read and the first command runs.
        Build();
        Texture texture = GameObject.Find("PortalSurface").GetComponent<MeshRenderer>().material.mainTexture;
        Console.WriteLine($"portal-texture {texture.width}x{texture.height}");
        string line;
        // Reads commands until standard input closes. Blank lines are skipped, and every other
        // line gets one Report, even if its first word is no known command.
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Run(line);
            Console.WriteLine(Report());
        }
    }

    /// <summary>Builds the scene and runs its first frame.</summary>
    public static void Build()
    {
        // Clearing the host's objects, keys and mouse lets Build run again on a fresh scene. The
        // trackpad channels live in the plugin, so they are zeroed separately.
        Host.Reset();
        for (int i = 0; i < 4; i++) SetTrackpadValue(i, 0);

        var gameManager = new GameObject("GameManager");
        GameObject mainWorkspace = Workspace("MainWorkspace", new Vector3(0, 0, 0));
        // The inner workspace's origin stands for the portal inside it; its floor is as high as the main one.
        GameObject innerWorkspace = Workspace("InnerWorkspace", new Vector3(1000, 20, 0));

        // Tagged Player, the tag Report finds it by. The camera below is made at the same position
        // and parented to it, so it moves with the player.
        GameObject player = Make("Player", new Vector3(0, 20, -40), null, new Vector3(1, 1, 1), "Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>();
        player.AddComponent<CameraController>();
        player.AddComponent<TrackpadGestures>();
        Camera mainCamera = Make("Main Camera", player.transform.position, player, new Vector3(1, 1, 1), "MainCamera").AddComponent<Camera>();

        // Children of MainWorkspace with solid colliders, so Physics.Raycast can hit them. Report
        // lists them as the MainWorkspace children whose names start with Window.
        GameObject window1 = Make("Window1", new Vector3(-30, 20, 0), mainWorkspace, new Vector3(16, 9, 1));
        GameObject window2 = Make("Window2", new Vector3(30, 20, 0), mainWorkspace, new Vector3(12, 8, 1));
        window1.AddComponent<BoxCollider>();
        window2.AddComponent<BoxCollider>();

        var workspaceController = gameManager.AddComponent<WorkspaceController>();
        workspaceController.currentWorkspace = mainWorkspace;
        var windowController = gameManager.AddComponent<InstantiateWindowController>();
        windowController.mainCamera = mainCamera;
        windowController.mainWorkspace = mainWorkspace;
        windowController.windows = new List<GameObject> { window1, window2 };
        // Set throws a NullReferenceException if InstantiateWindowController has no private
        // instance field of exactly this name.
        Set(windowController, "zOffeset", 20f);
        gameManager.AddComponent<WindowResizing>().mainCamera = mainCamera;

        GameObject portal = Make("Portal", new Vector3(0, 20, 0), mainWorkspace, new Vector3(1, 1, 1));
        var portalEntity = portal.AddComponent<PortalEntity>();
        portal.AddComponent<PortalTextureSetup>();
        portalEntity.portalWorkspace = innerWorkspace;
        portalEntity.previousWorkspace = mainWorkspace;
        GameObject surface = Make("PortalSurface", new Vector3(0, 20, 0), portal, new Vector3(16, 9, 0.1f));
        portalEntity.portalRenderer = surface.AddComponent<MeshRenderer>();
        // Triggers 20 deep, their up facing the side the camera comes from.
        GameObject front = Make("PortalFront", new Vector3(0, 20, -30), mainWorkspace, new Vector3(1, 1, 1));
        // With tilt -90 the 16×20×9 box lies 16 wide, 9 high and 20 deep, so PortalEnter spans x
        // -8..8, y 15.5..24.5 and z -10..10. The player's 1-unit box starts at z -40 and first
        // overlaps it once its centre passes z -10.5; the receiver is the inner workspace.
        portalEntity.portalEnterCollider = Teleporter("PortalEnter", new Vector3(0, 20, 0), -90, portal, portalEntity, innerWorkspace.transform);
        // The way back spans z -40..-20 inside the inner workspace, and its receiver is
        // PortalFront, 30 in front of the portal in the main workspace.
        portalEntity.portalExitCollider = Teleporter("PortalExit", new Vector3(1000, 20, -30), 90, innerWorkspace, portalEntity, front.transform);

        // Placed 40 behind the inner origin, just as the player starts 40 behind the portal.
        GameObject portalCameraObject = Make("PortalCamera", new Vector3(1000, 20, -40), innerWorkspace, new Vector3(1, 1, 1));
        portalEntity.portalCamera = portalCameraObject.AddComponent<Camera>();
        var portalCamera = portalCameraObject.AddComponent<PortalCamera>();
        portalCamera.portal = innerWorkspace.transform;
        portalCamera.otherPortal = surface.transform;
        Set(portalCamera, "portalEntity", portalEntity);

        // Kept 100 below the floors, whose tops are at y 0.5. It has a Rigidbody but no collider,
        // so Physics.Step updates its angular velocity but sends it no trigger or collision
        // messages.
        GameObject wheel = Make("Wheel", new Vector3(0, -100, 0), null, new Vector3(1, 1, 1));
        wheel.AddComponent<Rigidbody>();
        var wheelController = wheel.AddComponent<ExampleWheelController>();
        wheelController.acceleration = 50f;
        wheelController.motionVectorRenderer = wheel.AddComponent<MeshRenderer>();

        Host.Frame();
    }

    static GameObject Make(string name, Vector3 position, GameObject parent, Vector3 scale, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = position;
        o.transform.localScale = scale;
        // The parent is set after position and scale, and SetParent keeps world positions, so the
        // values given here are world ones. A null parent leaves a root object.
        if (parent) o.transform.SetParent(parent.transform, true);
        return o;
    }

    static GameObject Workspace(string name, Vector3 position)
    {
        GameObject workspace = Make(name, position, null, new Vector3(1, 1, 1));
        // The floor lies under the workspace at y 0, 500 by 500 and tagged Ground, so its top is
        // at y 0.5.
        GameObject floor = Make("Floor", new Vector3(position.x, 0, position.z), workspace, new Vector3(500, 1, 500), "Ground");
        floor.AddComponent<BoxCollider>();
        workspace.AddComponent<WorkspaceEntity>().floor = floor;
        return workspace;
    }

    static GameObject Teleporter(string name, Vector3 position, float tilt, GameObject parent, PortalEntity portalEntity, Transform reciever)
    {
        GameObject trigger = Make(name, position, parent, new Vector3(16, 20, 9));
        trigger.transform.rotation = Quaternion.Euler(tilt, 0, 0);
        // As a trigger it lets Physics.Raycast pass through, and Physics.Step sends OnTriggerEnter
        // and OnTriggerExit to it and to the rigidbody crossing it.
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        var teleporter = trigger.AddComponent<PortalTeleporter>();
        teleporter.portalEntity = portalEntity;
        teleporter.reciever = reciever;
        return trigger;
    }

    // Sets a private [SerializeField] field, as Unity's loader does.
    static void Set(object component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);

    /// <summary>
    /// Commands are pinch m, pan x y, wheel s, rdrag dx dy, ldrag x1 y1 x2 y2, key k [frames], and
    /// frames n. Numbers are parsed in the invariant culture (0.5, never 0,5). A missing argument
    /// throws, and an unknown command runs no frame.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        Mouse mouse = Mouse.current;
        var centre = new Vector2(Display.main.systemWidth / 2, Display.main.systemHeight / 2);
        switch (words[0])
        {
            case "pinch":
                // Unlike pan and wheel, the magnification stays set after its 30 frames, until the
                // next pinch or Build.
                SetTrackpadValue(Magnification, Number(1));
                Frames(30);
                break;
            case "pan":
                SetTrackpadValue(PanX, Number(1));
                SetTrackpadValue(PanY, Number(2));
                Frames(30);
                SetTrackpadValue(PanX, 0);
                SetTrackpadValue(PanY, 0);
                break;
            case "wheel":
                // The host clears scroll at the end of each frame, so the Input System sees it
                // only in the first of the 30 frames, while the plugin's scroll channel holds for
                // all 30.
                mouse.scroll.value = new Vector2(0, Number(1));
                SetTrackpadValue(MouseScroll, Number(1));
                Frames(30);
                SetTrackpadValue(MouseScroll, 0);
                break;
            case "rdrag":
                // Example: on a 1920 by 1080 display, rdrag 100 -50 drags from (960, 540) to
                // (1060, 490).
                Drag(mouse.rightButton, centre, centre + new Vector2(Number(1), Number(2)));
                Frames(30);
                break;
            case "ldrag":
                Drag(mouse.leftButton, new Vector2(Number(1), Number(2)), new Vector2(Number(3), Number(4)));
                Frames(1);
                break;
            case "key":
                // "1" gives Alpha1, "up" gives UpArrow, and any other word gives DownArrow.
                KeyCode key = words[1] == "1" ? KeyCode.Alpha1 : words[1] == "up" ? KeyCode.UpArrow : KeyCode.DownArrow;
                Host.keys.Add(key);
                // The key is held for the given number of frames, 1 by default; GetKeyDown is true
                // only in the first of them.
                Frames(words.Length > 2 ? int.Parse(words[2]) : 1);
                Host.keys.Remove(key);
                // A frame with the key up removes it from the previous frame's keys, so a repeated
                // key command gives a fresh GetKeyDown.
                Frames(1);
                break;
            case "frames":
                Frames(int.Parse(words[1]));
                break;
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Frame();
    }

    // Presses the button at from, moves to to in five steps, a frame each, and releases it.
    static void Drag(ButtonControl button, Vector2 from, Vector2 to)
    {
        Mouse.current.position.value = from;
        // The press gets a frame of its own at from, where wasPressedThisFrame is true. Then, for
        // example, a drag from (0, 0) to (100, 50) visits (20, 10), (40, 20) and so on, ending at
        // (100, 50).
        button.isPressed = true;
        Host.Frame();
        for (int step = 1; step <= 5; step++)
        {
            Mouse.current.position.value = from + (to - from) * (step / 5f);
            Host.Frame();
        }
        // No frame runs here, so the caller's next frame is the one where wasReleasedThisFrame is
        // true.
        button.isPressed = false;
    }

    public static string Report()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        var wheel = GameObject.Find("Wheel").GetComponent<MeshRenderer>();
        // Reports the state after a command: the camera position, the player's zoomState, the
        // current workspace's name, whether the player's collider is on, the portal camera's
        // position, and the wheel's _MotionAmount. Vectors also print with two decimals.
        string report = string.Format(CultureInfo.InvariantCulture, "camera {0} zoom {1} workspace {2} collider {3} portal-camera {4} wheel-motion {5:F2}",
            Camera.main.transform.position, player.GetComponent<CameraController>().zoomState,
            GameObject.Find("GameManager").GetComponent<WorkspaceController>().currentWorkspace.name, player.GetComponent<BoxCollider>().enabled ? "on" : "off",
            GameObject.Find("PortalCamera").transform.position, wheel.material.GetFloat(Shader.PropertyToID("_MotionAmount")) + 0f); // + 0f prints -0 as 0
        Transform mainWorkspace = GameObject.Find("MainWorkspace").transform;
        for (int i = 0; i < mainWorkspace.childCount; i++)
        {
            Transform window = mainWorkspace.GetChild(i);
            // This skips Floor, Portal and PortalFront, which are also children of MainWorkspace.
            if (window.gameObject.name.StartsWith("Window"))
                report += $"\nwindow {window.gameObject.name} position {window.position} scale {window.localScale}";
        }
        return report;
    }
}
