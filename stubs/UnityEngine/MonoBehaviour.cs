// Stand-in for UnityEngine.MonoBehaviour (Unity engine): script base; messages found by reflection, coroutines run by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class MonoBehaviour : Behaviour {
        internal bool m_Awoken, m_OnEnabled, m_Started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
        public void StopCoroutine(IEnumerator routine) {
            foreach (Coroutine c in Host.s_Coroutines) if (c.m_Owner == this && c.m_Routine == routine) c.Stop();
        }
        public void StopAllCoroutines() {
            foreach (Coroutine c in Host.s_Coroutines) if (c.m_Owner == this) c.Stop();
        }

        public static void print(object message) { Debug.Log(message); }

        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMessage(Type type, string message) {
            if (s_Messages.TryGetValue((type, message), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == message && m.GetParameters().Length <= 1) { found = m; break; }
            return s_Messages[(type, message)] = found;
        }

        internal bool HasMessage(string message) { return FindMessage(GetType(), message) != null; }

        // Calls a message if the script has it; an exception is logged and swallowed, as Unity does.
        internal object Send(string message, object arg = null) {
            MethodInfo m = FindMessage(GetType(), message);
            if (m == null) return null;
            try {
                return m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException ?? e);
            } catch (Exception e) {
                Debug.LogException(e);
            }
            return null;
        }
    }
}
