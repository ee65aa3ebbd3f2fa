// Stand-in for InControl.PlayerTwoAxisAction (asset-store input package): a vector from four actions, within the unit circle.
using UnityEngine;

namespace InControl {
    public class PlayerTwoAxisAction : TwoAxisInputControl {
        readonly PlayerAction negativeX, positiveX, negativeY, positiveY;

        internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY) {
            this.negativeX = negativeX;
            this.positiveX = positiveX;
            this.negativeY = negativeY;
            this.positiveY = positiveY;
        }

        public override Vector2 Value {
            get {
                var v = new Vector2(positiveX.Value - negativeX.Value, positiveY.Value - negativeY.Value);
                return v.magnitude > 1f ? v.normalized : v;
            }
        }
    }
}
