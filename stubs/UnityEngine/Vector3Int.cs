// Stand-in for UnityEngine.Vector3Int (Unity engine math, as Unity defines it).
using System;

namespace UnityEngine {
    [Serializable]
    public struct Vector3Int {
        public int x, y, z;

        public Vector3Int(int x, int y, int z) { this.x = x; this.y = y; this.z = z; }
    }
}
