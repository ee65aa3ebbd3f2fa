// Stand-in for InControl.InputControl (asset-store input package): a gamepad control; with no gamepads it rests (0, never pressed).
namespace InControl {
    public class InputControl {
        public float Value => 0f;
        public bool IsPressed => false;
        public bool WasPressed => false;
        public bool WasReleased => false;

        public void ClearInputState() { }
    }
}
