// Stand-in for InControl.InputDevice (asset-store input package): a gamepad; only InputDevice.Null exists here, all at rest.
namespace InControl {
    public class InputDevice {
        public static readonly InputDevice Null = new InputDevice("None");

        public readonly string Name;

        public readonly TwoAxisInputControl LeftStick = new TwoAxisInputControl();
        public readonly TwoAxisInputControl RightStick = new TwoAxisInputControl();
        public readonly TwoAxisInputControl DPad = new TwoAxisInputControl();
        public readonly InputControl LeftStickButton = new InputControl();
        public readonly InputControl RightStickButton = new InputControl();
        public readonly InputControl DPadUp = new InputControl();
        public readonly InputControl DPadDown = new InputControl();
        public readonly InputControl DPadLeft = new InputControl();
        public readonly InputControl DPadRight = new InputControl();
        public readonly InputControl Action1 = new InputControl();
        public readonly InputControl Action2 = new InputControl();
        public readonly InputControl LeftBumper = new InputControl();
        public readonly InputControl RightBumper = new InputControl();
        public readonly InputControl LeftTrigger = new InputControl();
        public readonly InputControl RightTrigger = new InputControl();
        public readonly InputControl Menu = new InputControl();

        public InputDevice(string name) { Name = name; }

        public bool MenuWasPressed => Menu.WasPressed;

        public void Vibrate(float leftMotor, float rightMotor) { }
    }
}
