// Stand-in for InControl.TwoAxisInputControl (asset-store input package): a stick or d-pad; a gamepad's rests at zero.
using UnityEngine;

namespace InControl {
    public class TwoAxisInputControl {
        public float LowerDeadZone = 0.2f;

        public readonly InputControl Up = new InputControl();
        public readonly InputControl Down = new InputControl();
        public readonly InputControl Left = new InputControl();
        public readonly InputControl Right = new InputControl();

        public virtual Vector2 Value => Vector2.zero;
        public Vector2 Vector => Value;
    }
}
