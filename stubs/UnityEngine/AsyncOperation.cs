// Stand-in for UnityEngine.AsyncOperation (Unity engine): an operation a coroutine can wait on until isDone.
using System;

namespace UnityEngine {
    public class AsyncOperation : YieldInstruction {
        internal bool m_Done;
        public virtual bool isDone { get { return m_Done; } }
        public virtual float progress { get { return m_Done ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Complete() {
            m_Done = true;
            completed?.Invoke(this);
        }
    }
}
