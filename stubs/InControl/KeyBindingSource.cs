// Stand-in for InControl.KeyBindingSource (asset-store input package): keys (all held) read from UnityEngine.Input.
namespace InControl {
    public class KeyBindingSource : BindingSource {
        public KeyCombo Control { get; }

        public KeyBindingSource(params Key[] keys) { Control = new KeyCombo(keys); }

        public override BindingSourceType BindingSourceType => BindingSourceType.KeyBindingSource;

        internal override float GetValue(bool previousFrame) {
            if (Control.IncludeCount == 0) return 0f;
            for (int i = 0; i < Control.IncludeCount; i++) {
                if (!Held(KeyInfo.KeyList[(int)Control.Get(i)].KeyCode, previousFrame)) return 0f;
            }
            return 1f;
        }

        public override string ToString() => "Key:" + Control;
    }
}
