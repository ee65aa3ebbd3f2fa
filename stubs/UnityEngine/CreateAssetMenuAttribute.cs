// Stand-in for UnityEngine.CreateAssetMenuAttribute (Unity engine): editor menu entry, no effect here.
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }
}
