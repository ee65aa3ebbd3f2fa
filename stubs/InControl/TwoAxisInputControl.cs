// Stand-in for InControl.TwoAxisInputControl (asset-store input package): a stick or d-pad, its four directions as controls.
using UnityEngine;

namespace InControl {
    public class TwoAxisInputControl {
        /// <summary>
        /// Never applied here, unlike InControl, which applies this dead zone to the axes.
        /// </summary>
        public float LowerDeadZone = 0.2f;

        public readonly InputControl Up = new InputControl();
        public readonly InputControl Down = new InputControl();
        public readonly InputControl Left = new InputControl();
        public readonly InputControl Right = new InputControl();

        public virtual Vector2 Value => new Vector2(Right.Value - Left.Value, Up.Value - Down.Value);
        public Vector2 Vector => Value;

        internal void Set(float x, float y) {
            Left.Set(Mathf.Max(-x, 0f));
            Right.Set(Mathf.Max(x, 0f));
            Down.Set(Mathf.Max(-y, 0f));
            Up.Set(Mathf.Max(y, 0f));
        }
    }
}
