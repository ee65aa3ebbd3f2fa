// Stand-in for InControl.InControlManager (asset-store input package): hidden object that gives listening actions the next key pressed.
using UnityEngine;

namespace InControl {
    public class InControlManager : MonoBehaviour {
        void Update() {
            var listening = InputManager.Listening;
            for (int i = listening.Count - 1; i >= 0; i--) {
                if (listening[i].TryBindPressedKey()) listening.RemoveAt(i);
            }
        }
    }
}
