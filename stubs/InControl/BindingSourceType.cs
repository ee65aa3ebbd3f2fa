// Stand-in for InControl.BindingSourceType (asset-store input package): kinds of binding.
namespace InControl {
    public enum BindingSourceType { None, DeviceBindingSource, KeyBindingSource, MouseBindingSource }
}
