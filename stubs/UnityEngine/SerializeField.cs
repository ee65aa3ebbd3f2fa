// Stand-in for UnityEngine.SerializeField (Unity engine): marks a private field as serialized (used by Instantiate and defaults).
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute {
    }
}
