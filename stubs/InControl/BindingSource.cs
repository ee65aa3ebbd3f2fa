// Stand-in for InControl.BindingSource (asset-store input package): one input that drives a PlayerAction.
using UnityEngine;

namespace InControl {
    public abstract class BindingSource {
        public abstract BindingSourceType BindingSourceType { get; }

        // The binding's value in this frame, or in the previous one (keys: held derived from UnityEngine.Input).
        internal abstract float GetValue(bool previousFrame);

        protected static bool Held(KeyCode code, bool previousFrame) {
            if (!previousFrame) return Input.GetKey(code);
            return (Input.GetKey(code) && !Input.GetKeyDown(code)) || Input.GetKeyUp(code);
        }

        internal static BindingSource Parse(string text) {
            int colon = text.IndexOf(':');
            if (colon < 0) return null;
            string kind = text.Substring(0, colon), value = text.Substring(colon + 1);
            if (kind == "Key") {
                var parts = value.Split('+');
                var keys = new Key[parts.Length];
                for (int i = 0; i < parts.Length; i++) {
                    if (!System.Enum.TryParse(parts[i], out keys[i])) return null;
                }
                return new KeyBindingSource(keys);
            }
            if (kind == "Device" && System.Enum.TryParse(value, out InputControlType control)) return new DeviceBindingSource(control);
            if (kind == "Mouse" && System.Enum.TryParse(value, out Mouse button)) return new MouseBindingSource(button);
            return null;
        }
    }
}
