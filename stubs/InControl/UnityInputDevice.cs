// Stand-in for InControl.UnityInputDevice (asset-store input package): a joystick seen through Unity's input; none exist here.
namespace InControl {
    public class UnityInputDevice : InputDevice {
        public readonly int JoystickId;

        public UnityInputDevice(string name, int joystickId) : base(name) { JoystickId = joystickId; }
    }
}
