// Stand-in for UnityEngine.RequireComponent (Unity engine): AddComponent also adds the required components.
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
