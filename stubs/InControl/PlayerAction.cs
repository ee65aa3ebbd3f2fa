// Stand-in for InControl.PlayerAction (asset-store input package): a named action read from its bindings (keys, mouse, gamepad).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl {
    public class PlayerAction {
        public readonly string Name;
        public readonly PlayerActionSet Owner;
        readonly List<BindingSource> bindings = new List<BindingSource>();
        int listenFrame = -1;

        public PlayerAction(string name, PlayerActionSet owner) {
            Name = name;
            Owner = owner;
        }

        public ReadOnlyCollection<BindingSource> Bindings => bindings.AsReadOnly();
        public bool IsListeningForBinding => listenFrame >= 0;

        public void AddDefaultBinding(Key key) { AddBinding(new KeyBindingSource(key)); }
        public void AddDefaultBinding(InputControlType control) { AddBinding(new DeviceBindingSource(control)); }
        public void AddDefaultBinding(Mouse control) { AddBinding(new MouseBindingSource(control)); }

        public bool AddBinding(BindingSource binding) {
            if (binding == null || HasBinding(binding)) return false;
            bindings.Add(binding);
            return true;
        }

        public bool HasBinding(BindingSource binding) {
            foreach (var b in bindings) {
                if (b.ToString() == binding.ToString()) return true;
            }
            return false;
        }

        public void ClearBindings() { bindings.Clear(); }

        public float Value => Read(false, true);
        public bool IsPressed => Value > 0f;
        public bool WasPressed => IsPressed && Read(true, false) <= 0f;
        public bool WasReleased => !IsPressed && Read(true, false) > 0f;

        float Read(bool previousFrame, bool noteInputType) {
            if (IsListeningForBinding) return 0f;
            float value = 0f;
            foreach (var binding in bindings) {
                float v = binding.GetValue(previousFrame);
                if (v > value) {
                    value = v;
                    if (noteInputType) Owner.LastInputType = binding.BindingSourceType;
                }
            }
            return value;
        }

        // The next key pressed (after this frame) becomes the action's key binding; gamepad and mouse bindings stay.
        public void ListenForBinding() {
            listenFrame = Time.frameCount;
            InputManager.Listen(this);
        }

        internal bool TryBindPressedKey() {
            if (Time.frameCount <= listenFrame) return false;
            foreach (var info in KeyInfo.KeyList) {
                if (info.Key == Key.None || !Input.GetKeyDown(info.KeyCode)) continue;
                var binding = new KeyBindingSource(info.Key);
                if (Owner.IsBoundElsewhere(binding, this)) continue;
                bindings.RemoveAll(b => b is KeyBindingSource);
                bindings.Add(binding);
                listenFrame = -1;
                return true;
            }
            return false;
        }
    }
}
