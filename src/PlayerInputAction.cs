using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions, as Unity generates them from the input actions asset: the Player
/// map's Vector2 action MouseWheel, bound to the mouse's scroll.
/// </summary>
public class PlayerInputAction
{
    public PlayerActions Player { get; } = new PlayerActions();

    public void Enable()
    {
        Player.MouseWheel.Enable();
    }

    public void Disable()
    {
        Player.MouseWheel.Disable();
    }

    public class PlayerActions
    {
        public InputAction MouseWheel { get; } = new InputAction("MouseWheel", binding: "<Mouse>/scroll");
    }
}
