// Stand-in for UnityEngine.Collision (Unity engine): what OnCollisionEnter/Stay/Exit receive.
namespace UnityEngine {
    public class Collision {
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
        public int contactCount { get { return contacts.Length; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        /// <summary>
        /// This and transform always use the collider's object here; Unity uses the Rigidbody's
        /// object when one is attached.
        /// </summary>
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public ContactPoint GetContact(int index) { return contacts[index]; }
    }
}
