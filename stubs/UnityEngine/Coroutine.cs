// Stand-in for UnityEngine.Coroutine (Unity engine): a running IEnumerator and what it waits on; Host resumes it.
using System;
using System.Collections;

namespace UnityEngine {
    public sealed class Coroutine : YieldInstruction {
        internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Child, Operation, Custom }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal Wait m_Wait;
        internal double m_Until;
        internal int m_Frame, m_FixedStep;
        internal Coroutine m_Child, m_Waiter;
        internal bool m_OwnsChild;
        internal AsyncOperation m_Operation;
        internal CustomYieldInstruction m_Custom;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            m_Owner = owner;
            m_Routine = routine;
        }

        internal void Stop() {
            if (m_Done) return;
            m_Done = true;
            if (m_OwnsChild) m_Child?.Stop();
        }

        internal bool Ready(bool endOfFrame) {
            switch (m_Wait) {
                case Wait.Frame: return Time.frameCount > m_Frame;
                case Wait.Seconds: return Time.frameCount > m_Frame && Time.s_Time >= m_Until;
                case Wait.Fixed: return Host.s_FixedSteps > m_FixedStep;
                case Wait.EndOfFrame: return endOfFrame;
                case Wait.Child: return m_Child.m_Done;
                case Wait.Operation: return Time.frameCount > m_Frame && m_Operation.isDone;
                default: return Time.frameCount > m_Frame && !m_Custom.keepWaiting;
            }
        }

        // Runs the routine to its next yield and records what it waits on.
        internal void Step() {
            if (m_Done) return;
            bool more;
            try {
                more = m_Routine.MoveNext();
            } catch (Exception e) {
                Debug.LogException(e);
                more = false;
            }
            if (!more || m_Done) {
                m_Done = true;
                if (m_Waiter != null && !m_Waiter.m_Done && m_Waiter.m_Child == this) m_Waiter.Step();
                return;
            }
            object y = m_Routine.Current;
            m_Frame = Time.frameCount;
            m_Child = null;
            m_OwnsChild = false;
            switch (y) {
                case WaitForSeconds w:
                    m_Wait = Wait.Seconds;
                    m_Until = Time.s_Time + w.m_Seconds;
                    break;
                case WaitForFixedUpdate _:
                    m_Wait = Wait.Fixed;
                    m_FixedStep = Host.s_FixedSteps;
                    break;
                case WaitForEndOfFrame _:
                    m_Wait = Wait.EndOfFrame;
                    break;
                case Coroutine c:
                    m_Wait = Wait.Child;
                    m_Child = c;
                    c.m_Waiter = this;
                    break;
                case AsyncOperation op:
                    m_Wait = Wait.Operation;
                    m_Operation = op;
                    break;
                case CustomYieldInstruction cy:
                    m_Wait = Wait.Custom;
                    m_Custom = cy;
                    _ = cy.keepWaiting;
                    break;
                case IEnumerator e:
                    m_Wait = Wait.Child;
                    m_Child = new Coroutine(m_Owner, e) { m_Waiter = this };
                    m_OwnsChild = true;
                    Host.s_Coroutines.Add(m_Child);
                    m_Child.Step();
                    break;
                default:
                    m_Wait = Wait.Frame;
                    break;
            }
        }
    }
}
