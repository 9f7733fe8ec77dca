using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, as generated: Tap, a button; Pos, a step from -1 to 1.
/// </summary>
public class GameInputs
{
    public PlayerActions Player = new PlayerActions();

    public void Enable()
    {
        Player.Tap.Enable();
        Player.Pos.Enable();
    }

    public void Disable()
    {
        Player.Tap.Disable();
        Player.Pos.Disable();
    }

    public void Dispose()
    {
        Disable();
    }

    public class PlayerActions
    {
        public InputAction Tap = new InputAction("Tap");
        public InputAction Pos = new InputAction("Pos");
    }
}
