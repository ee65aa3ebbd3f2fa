// Stand-in for UnityEngine.Events.UnityEvent (Unity engine): a list of listeners called in order.
using System.Collections.Generic;

namespace UnityEngine.Events {
    [System.Serializable]
    public class UnityEvent {
        readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { _listeners.Add(call); }
        /// <summary>
        /// Removes only the first match; Unity removes every registration of the call.
        /// </summary>
        public void RemoveListener(UnityAction call) { _listeners.Remove(call); }
        public void RemoveAllListeners() { _listeners.Clear(); }

        public void Invoke() {
            foreach (UnityAction call in _listeners.ToArray()) call();
        }
    }
}
