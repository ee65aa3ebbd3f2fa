// Stand-in for InControl.InputDeviceManager (asset-store input package): base of the managers that find gamepads.
namespace InControl {
    public abstract class InputDeviceManager { }
}
