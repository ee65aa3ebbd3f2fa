// Stand-in for UnityEngine.HideInInspector (Unity engine): inspector hint, no effect here.
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute {
    }
}
