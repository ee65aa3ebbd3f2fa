// Stand-in for UnityEngine.Gizmos (Unity engine): editor drawing, does nothing here.
namespace UnityEngine {
    public static class Gizmos {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireMesh(Mesh mesh) { }
    }
}
