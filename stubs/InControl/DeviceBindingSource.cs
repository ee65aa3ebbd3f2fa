// Stand-in for InControl.DeviceBindingSource (asset-store input package): a gamepad control; no gamepads here, so it reads 0.
namespace InControl {
    public class DeviceBindingSource : BindingSource {
        public InputControlType Control { get; }

        public DeviceBindingSource(InputControlType control) { Control = control; }

        public override BindingSourceType BindingSourceType => BindingSourceType.DeviceBindingSource;

        internal override float GetValue(bool previousFrame) => 0f;

        public override string ToString() => "Device:" + Control;
    }
}
