// Stand-in for InControl.UnityInputDeviceManager (asset-store input package): finds joysticks through Unity; never attached here.
namespace InControl {
    public class UnityInputDeviceManager : InputDeviceManager { }
}
