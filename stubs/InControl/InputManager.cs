// Stand-in for InControl.InputManager (asset-store input package): no gamepads; runs the listening for new bindings.
using System.Collections.Generic;
using UnityEngine;

namespace InControl {
    public static class InputManager {
        static readonly List<InputDevice> devices = new List<InputDevice>();
        static InControlManager manager;
        internal static readonly List<PlayerAction> Listening = new List<PlayerAction>();

        public static IReadOnlyList<InputDevice> Devices => devices;
        public static InputDevice ActiveDevice => InputDevice.Null;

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
