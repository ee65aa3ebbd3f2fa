// Stand-in for InControl.InputControl (asset-store input package): a gamepad control; rests at 0 until the host sets the pad's.
using UnityEngine;

namespace InControl {
    public class InputControl {
        float value, before;
        int setFrame = -1;

        public float Value => value;
        public bool IsPressed => value > 0f;
        public bool WasPressed => IsPressed && Previous <= 0f;
        public bool WasReleased => !IsPressed && Previous > 0f;

        // The value in the frame before: one set for this frame changes from it, as Unity's keys do.
        internal float Previous => setFrame == Time.frameCount ? before : value;

        internal void Set(float v) {
            before = Previous;
            value = v;
            setFrame = Time.frameCount;
        }

        // This frame's press or release is taken: it is not seen again.
        public void ClearInputState() { before = value; }
    }
}
