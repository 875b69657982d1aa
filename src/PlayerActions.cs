/*
 * Defines the nine actions a pad drives and their default bindings: four face buttons, the right
 * bumper and four stick directions. Move reads right minus left and up minus down as one vector.
 * GameManager makes one set per attached pad and then sets its Device.
 */
using InControl;

public class PlayerActions : PlayerActionSet
{
    public PlayerAction Action1, Action2, Action3, Action4, ActionBumperRight, Left, Right, Up, Down;
    public PlayerTwoAxisAction Move;

    public PlayerActions ()
    {
        Action1 = CreatePlayerAction ("Action1");
        Action2 = CreatePlayerAction ("Action2");
        Action3 = CreatePlayerAction ("Action3");
        Action4 = CreatePlayerAction ("Action4");
        ActionBumperRight = CreatePlayerAction ("ActionBumperRight");
        Left = CreatePlayerAction ("Left");
        Right = CreatePlayerAction ("Right");
        Up = CreatePlayerAction ("Up");
        Down = CreatePlayerAction ("Down");
        // The argument order is left, right, down, up; swapping a pair flips an axis.
        Move = CreateTwoAxisPlayerAction (Left, Right, Down, Up);
    }

    /// <summary>
    /// Each action binds the control of the same name, except ActionBumperRight, which binds
    /// RightBumper.
    /// </summary>
    public static PlayerActions CreateWithDefaultBindings ()
    {
        var actions = new PlayerActions ();
        actions.Action1.AddDefaultBinding (InputControlType.Action1);
        actions.Action2.AddDefaultBinding (InputControlType.Action2);
        actions.Action3.AddDefaultBinding (InputControlType.Action3);
        actions.Action4.AddDefaultBinding (InputControlType.Action4);
        actions.ActionBumperRight.AddDefaultBinding (InputControlType.RightBumper);
        actions.Left.AddDefaultBinding (InputControlType.LeftStickLeft);
        actions.Right.AddDefaultBinding (InputControlType.LeftStickRight);
        actions.Up.AddDefaultBinding (InputControlType.LeftStickUp);
        actions.Down.AddDefaultBinding (InputControlType.LeftStickDown);
        return actions;
    }
}
