/*
 * Declares the bird's input actions with InControl. Each action gets a default gamepad control
 * and, for most, keyboard keys or a mouse button. The four directional actions are paired into
 * MoveInput and the four look actions into LookInput, so callers can read one two-axis vector
 * instead of polling each direction. All bindings are set in the constructor, so an instance is
 * ready to read as soon as it is created.
 */
using I2.Loc;
using InControl;

public class BirdActions : PlayerActionSet
{
    public PlayerAction Left;
    public PlayerAction Right;
    public PlayerAction Up;
    public PlayerAction Down;
    
    /// <summary>
    /// Combined steering vector derived from the Left, Right, Down and Up actions; it has no
    /// controls bound to it directly.
    /// </summary>
    public TwoAxisInputControl MoveInput;
    public PlayerAction Accel;
    public PlayerAction Decel;
    public PlayerAction Tweet;
    public PlayerAction LeftRoll;
    public PlayerAction RightRoll;
    public PlayerAction Flip;
    public PlayerAction Poop;
    public PlayerAction Menu;

    public PlayerAction ResetGyro;
    
    /// <summary>
    /// Free-look actions are bound only to right-stick directions, so there are no keyboard
    /// defaults for looking around.
    /// </summary>
    public PlayerAction FreeLeft;
    public PlayerAction FreeRight;
    public PlayerAction FreeUp;
    public PlayerAction FreeDown;
    public TwoAxisInputControl LookInput;
    public PlayerAction FreeReset;
    
    
    public BirdActions()
    {
        Left = CreatePlayerAction("Move Left");
        Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        Left.AddDefaultBinding(Key.A);
        Left.AddDefaultBinding(Key.LeftArrow);

        Right = CreatePlayerAction("Move Right");
        Right.AddDefaultBinding(InputControlType.LeftStickRight);
        Right.AddDefaultBinding(Key.D);
        Right.AddDefaultBinding(Key.RightArrow);

        Up = CreatePlayerAction("Move Up");
        Up.AddDefaultBinding(InputControlType.LeftStickUp);
        Up.AddDefaultBinding(Key.W);
        Up.AddDefaultBinding(Key.UpArrow);

        Down = CreatePlayerAction("Move Down");
        Down.AddDefaultBinding(InputControlType.LeftStickDown);
        Down.AddDefaultBinding(Key.S);
        Down.AddDefaultBinding(Key.DownArrow);

        // Arguments go negative X, positive X, negative Y, positive Y, so Down must come before
        // Up; swapping them would invert vertical steering.
        MoveInput = CreateTwoAxisPlayerAction(Left, Right, Down, Up);

        Accel = CreatePlayerAction("Accelerate");
        Accel.AddDefaultBinding(InputControlType.RightTrigger);
        Accel.AddDefaultBinding(Key.LeftShift);
        Accel.AddDefaultBinding(Key.RightShift);

        Decel = CreatePlayerAction("Decelerate");
        Decel.AddDefaultBinding(InputControlType.LeftTrigger);
        Decel.AddDefaultBinding(Key.Space);

        Tweet = CreatePlayerAction("Tweet");
        Tweet.AddDefaultBinding(InputControlType.Action3);
        Tweet.AddDefaultBinding(Key.T);

        LeftRoll = CreatePlayerAction("Roll Left");
        LeftRoll.AddDefaultBinding(InputControlType.LeftBumper);
        LeftRoll.AddDefaultBinding(Key.Q);

        RightRoll = CreatePlayerAction("Roll Right");
        RightRoll.AddDefaultBinding(InputControlType.RightBumper);
        RightRoll.AddDefaultBinding(Key.E);
        
        Flip = CreatePlayerAction("Flip");
        Flip.AddDefaultBinding(InputControlType.Action4);
        Flip.AddDefaultBinding(Key.F);

        Poop = CreatePlayerAction("Poop");
        Poop.AddDefaultBinding(InputControlType.DPadDown);
        Poop.AddDefaultBinding(Key.P);

        Menu = CreatePlayerAction("Menu");
        Menu.AddDefaultBinding(InputControlType.Menu);
        Menu.AddDefaultBinding(Key.Escape);

        // Only a gamepad button is bound, so there is no keyboard default for resetting the gyro.
        ResetGyro = CreatePlayerAction("Reset Gyro");
        ResetGyro.AddDefaultBinding(InputControlType.Action2);

        FreeLeft = CreatePlayerAction("Look Left");
        FreeLeft.AddDefaultBinding(InputControlType.RightStickLeft);

        FreeRight = CreatePlayerAction("Look Right");
        FreeRight.AddDefaultBinding(InputControlType.RightStickRight);

        FreeUp = CreatePlayerAction("Look Up");
        FreeUp.AddDefaultBinding(InputControlType.RightStickUp);

        FreeDown = CreatePlayerAction("Look Down");
        FreeDown.AddDefaultBinding(InputControlType.RightStickDown);

        // Same axis order as MoveInput: left, right, down, up.
        LookInput = CreateTwoAxisPlayerAction(FreeLeft, FreeRight, FreeDown, FreeUp);
        
        FreeReset = CreatePlayerAction("Reset Free Look");
        FreeReset.AddDefaultBinding(InputControlType.RightStickButton);
        // The mouse right button is the only non-gamepad binding among the look controls.
        FreeReset.AddDefaultBinding(Mouse.RightButton);
    }
}
