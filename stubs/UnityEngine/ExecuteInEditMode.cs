// Stand-in for UnityEngine.ExecuteInEditMode (Unity engine): editor hint, no effect here.
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute {
    }
}
