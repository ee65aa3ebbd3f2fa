// Stand-in for InControl.InputDevice (asset-store input package): a gamepad; InputDevice.Null rests, the host sets its own pad's controls.
using System;
using System.Collections.Generic;

namespace InControl {
    public class InputDevice {
        public static readonly InputDevice Null = new InputDevice("None");

        public readonly string Name;
        readonly Dictionary<InputControlType, InputControl> buttons = new Dictionary<InputControlType, InputControl>();

        public readonly TwoAxisInputControl LeftStick = new TwoAxisInputControl();
        public readonly TwoAxisInputControl RightStick = new TwoAxisInputControl();
        public readonly TwoAxisInputControl DPad = new TwoAxisInputControl();

        public InputDevice(string name) { Name = name; }

        public InputControl LeftStickButton => GetControl(InputControlType.LeftStickButton);
        public InputControl RightStickButton => GetControl(InputControlType.RightStickButton);
        public InputControl DPadUp => DPad.Up;
        public InputControl DPadDown => DPad.Down;
        public InputControl DPadLeft => DPad.Left;
        public InputControl DPadRight => DPad.Right;
        public InputControl Action1 => GetControl(InputControlType.Action1);
        public InputControl Action2 => GetControl(InputControlType.Action2);
        public InputControl LeftBumper => GetControl(InputControlType.LeftBumper);
        public InputControl RightBumper => GetControl(InputControlType.RightBumper);
        public InputControl LeftTrigger => GetControl(InputControlType.LeftTrigger);
        public InputControl RightTrigger => GetControl(InputControlType.RightTrigger);
        public InputControl Menu => GetControl(InputControlType.Menu);

        public bool MenuWasPressed => Menu.WasPressed;

        // The control of a type: a direction of a stick or the d-pad, or a button or trigger.
        internal InputControl GetControl(InputControlType type) {
            switch (type) {
                case InputControlType.LeftStickUp: return LeftStick.Up;
                case InputControlType.LeftStickDown: return LeftStick.Down;
                case InputControlType.LeftStickLeft: return LeftStick.Left;
                case InputControlType.LeftStickRight: return LeftStick.Right;
                case InputControlType.RightStickUp: return RightStick.Up;
                case InputControlType.RightStickDown: return RightStick.Down;
                case InputControlType.RightStickLeft: return RightStick.Left;
                case InputControlType.RightStickRight: return RightStick.Right;
                case InputControlType.DPadUp: return DPad.Up;
                case InputControlType.DPadDown: return DPad.Down;
                case InputControlType.DPadLeft: return DPad.Left;
                case InputControlType.DPadRight: return DPad.Right;
            }
            // A type with no control yet gets a new one, kept for later calls, where InControl
            // returns its shared InputControl.Null.
            if (!buttons.TryGetValue(type, out InputControl control)) buttons[type] = control = new InputControl();
            return control;
        }

        // The host's control of its pad (the stand-in's addition): a stick or the d-pad takes x and y, a button or
        // trigger a value (1 held, 0 released), from the next frame on.
        public void Set(string control, float x, float y = 0f) {
            switch (control.ToLowerInvariant()) {
                case "leftstick": LeftStick.Set(x, y); break;
                case "rightstick": RightStick.Set(x, y); break;
                case "dpad": DPad.Set(x, y); break;
                default: GetControl((InputControlType)Enum.Parse(typeof(InputControlType), control, true)).Set(x); break;
            }
        }

        /// <summary>
        /// Empty body: nothing vibrates, while InControl passes the motor strengths on to the
        /// device.
        /// </summary>
        public void Vibrate(float leftMotor, float rightMotor) { }
    }
}
