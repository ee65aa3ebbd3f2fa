// Stand-in for UnityEngine.ContextMenu (Unity engine): editor menu entry, no effect here.
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ContextMenu : Attribute {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }
}
