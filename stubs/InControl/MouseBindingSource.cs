// Stand-in for InControl.MouseBindingSource (asset-store input package): a mouse button read from UnityEngine.Input.
using UnityEngine;

namespace InControl {
    public class MouseBindingSource : BindingSource {
        public Mouse Control { get; }

        public MouseBindingSource(Mouse control) { Control = control; }

        public override BindingSourceType BindingSourceType => BindingSourceType.MouseBindingSource;

        internal override float GetValue(bool previousFrame) {
            if (Control == Mouse.None) return 0f;
            return Held(KeyCode.Mouse0 + (Control - Mouse.LeftButton), previousFrame) ? 1f : 0f;
        }

        public override string ToString() => "Mouse:" + Control;
    }
}
