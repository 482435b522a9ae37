// Stand-in for the Unity engine, not the engine: one keyboard and mouse that the host sets before a
// frame, read through the old Input class and the Input System's Mouse and InputAction.
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public enum KeyCode { Alpha1, UpArrow, DownArrow }

    public static class Input
    {
        public static Vector3 mousePosition => new Vector3(Mouse.current.position.value.x, Mouse.current.position.value.y, 0);
        public static bool GetKey(KeyCode key) => Host.keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key) && !Host.lastKeys.Contains(key);
        public static bool GetMouseButtonDown(int button) => Button(button).wasPressedThisFrame;
        public static bool GetMouseButtonUp(int button) => Button(button).wasReleasedThisFrame;
        static ButtonControl Button(int button) => button == 0 ? Mouse.current.leftButton : Mouse.current.rightButton;
    }
}

namespace UnityEngine.InputSystem
{
    public class Vector2Control
    {
        public Vector2 value;
        public Vector2 ReadValue() => value;
    }

    /// <summary>isPressed is set by the host; wasPressed is the state at the end of the last frame.</summary>
    public class ButtonControl
    {
        public bool isPressed;
        internal bool wasPressed;
        public bool wasPressedThisFrame => isPressed && !wasPressed;
        public bool wasReleasedThisFrame => !isPressed && wasPressed;
    }

    public class Mouse
    {
        public static Mouse current = new Mouse();
        public readonly Vector2Control position = new Vector2Control(), scroll = new Vector2Control();
        public readonly ButtonControl leftButton = new ButtonControl(), rightButton = new ButtonControl();
    }

    /// <summary>Reads the mouse control its binding names, such as "&lt;Mouse&gt;/scroll", while enabled.</summary>
    public class InputAction
    {
        private readonly string binding;
        private bool enabled;

        public InputAction(string name = null, string binding = null) { this.binding = binding; }
        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        public T ReadValue<T>() where T : struct
        {
            if (!enabled) return default;
            var control = (Vector2Control)typeof(Mouse).GetField(binding.Substring(binding.IndexOf('/') + 1)).GetValue(Mouse.current);
            return (T)(object)control.ReadValue();
        }
    }
}
