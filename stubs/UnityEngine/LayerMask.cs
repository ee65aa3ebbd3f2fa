// Stand-in for UnityEngine.LayerMask (Unity engine math, as Unity defines it): a bit per layer.
using System;

namespace UnityEngine {
    [Serializable]
    public struct LayerMask {
        int m_Mask;

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }
    }
}
