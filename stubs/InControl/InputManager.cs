// Stand-in for InControl.InputManager (asset-store input package): no gamepad until the host attaches one; runs the listening for new bindings.
using System.Collections.Generic;
using UnityEngine;

namespace InControl {
    public static class InputManager {
        static readonly List<InputDevice> devices = new List<InputDevice>();
        static InControlManager manager;
        internal static readonly List<PlayerAction> Listening = new List<PlayerAction>();

        public static IReadOnlyList<InputDevice> Devices => devices;
        public static InputDevice ActiveDevice => devices.Count > 0 ? devices[0] : InputDevice.Null;

        // The host plugs in a gamepad (the stand-in's addition); the first one attached is the active device.
        public static void AttachDevice(InputDevice device) {
            if (!devices.Contains(device)) devices.Add(device);
        }

        public static T GetDeviceManager<T>() where T : InputDeviceManager => null;

        internal static void Listen(PlayerAction action) {
            if (manager == null) {
                Listening.Clear();
                var go = new GameObject("InControl");
                Object.DontDestroyOnLoad(go);
                manager = go.AddComponent<InControlManager>();
            }
            if (!Listening.Contains(action)) Listening.Add(action);
        }
    }
}
