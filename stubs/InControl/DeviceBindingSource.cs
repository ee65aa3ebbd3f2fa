// Stand-in for InControl.DeviceBindingSource (asset-store input package): a gamepad control, read from the active device.
namespace InControl {
    public class DeviceBindingSource : BindingSource {
        public InputControlType Control { get; }

        public DeviceBindingSource(InputControlType control) { Control = control; }

        public override BindingSourceType BindingSourceType => BindingSourceType.DeviceBindingSource;

        internal override float GetValue(bool previousFrame) {
            InputControl control = InputManager.ActiveDevice.GetControl(Control);
            return previousFrame ? control.Previous : control.Value;
        }

        public override string ToString() => "Device:" + Control;
    }
}
