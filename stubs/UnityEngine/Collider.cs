// Stand-in for UnityEngine.Collider (Unity engine): a collider is its world-space bounds box.
namespace UnityEngine {
    public class Collider : Component {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public Rigidbody attachedRigidbody {
            get {
                for (Transform t = transform; t != null; t = t.parent) {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal bool active { get { return enabled && !m_Destroyed && m_GameObject.m_Scene != null && m_GameObject.activeInHierarchy; } }

        // World bounds of a local box: encloses its eight corners.
        internal Bounds LocalBox(Vector3 center, Vector3 size) {
            Transform t = transform;
            var b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++) {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                b.Encapsulate(t.TransformPoint(center + Vector3.Scale(corner, size)));
            }
            return b;
        }
    }
}
