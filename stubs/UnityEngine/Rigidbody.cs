// Stand-in for UnityEngine.Rigidbody (Unity engine): a body moved by its velocity (and gravity) each physics step.
namespace UnityEngine {
    public class Rigidbody : Component {
        internal Vector3 m_PendingVelocity;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        // Forces change the velocity at the next physics step, as in Unity.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
            switch (mode) {
                case ForceMode.Force: m_PendingVelocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: m_PendingVelocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: m_PendingVelocity += force / mass; break;
                default: m_PendingVelocity += force; break;
            }
        }

        internal void Integrate(float dt) {
            if (isKinematic) {
                m_PendingVelocity = Vector3.zero;
                return;
            }
            velocity += m_PendingVelocity + (useGravity ? Physics.gravity * dt : Vector3.zero);
            m_PendingVelocity = Vector3.zero;
            Transform t = transform;
            // Position advances by velocity with no collision response, unlike Unity's physics.
            t.position += velocity * dt;
            Vector3 w = angularVelocity;
            // Spin is never damped here, whereas Unity damps it by angularDrag, which defaults to
            // 0.05.
            if (w.sqrMagnitude > 0f) t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * t.rotation;
        }
    }
}
