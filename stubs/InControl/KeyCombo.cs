// Stand-in for InControl.KeyCombo (asset-store input package): keys that are held together.
namespace InControl {
    public struct KeyCombo {
        readonly Key[] keys;

        public KeyCombo(params Key[] keys) { this.keys = keys; }

        public int IncludeCount => keys == null ? 0 : keys.Length;
        public Key Get(int index) => keys[index];

        public override string ToString() => string.Join("+", keys);
    }
}
