// Stand-in for UnityEngine.BoxCollider (Unity engine): a box given by center and size in local space.
namespace UnityEngine {
    public class BoxCollider : Collider {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds { get { return LocalBox(center, size); } }
    }
}
