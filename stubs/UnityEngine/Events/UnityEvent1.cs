// Stand-in for UnityEngine.Events.UnityEvent<T0> (Unity engine): a list of one-argument listeners called in order.
using System.Collections.Generic;

namespace UnityEngine.Events {
    [System.Serializable]
    public abstract class UnityEvent<T0> {
        readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { _listeners.Add(call); }
        /// <summary>
        /// Removes only the first match; Unity removes every registration of the call.
        /// </summary>
        public void RemoveListener(UnityAction<T0> call) { _listeners.Remove(call); }
        public void RemoveAllListeners() { _listeners.Clear(); }

        public void Invoke(T0 arg0) {
            foreach (UnityAction<T0> call in _listeners.ToArray()) call(arg0);
        }
    }
}
