// Stand-in for UnityEngine.Physics (Unity engine): plain physics on bounds boxes: queries, body steps, trigger and collision messages.
using System.Collections.Generic;

namespace UnityEngine {
    public static class Physics {
        public const int DefaultRaycastLayers = -5;
        static readonly Vector3 s_DefaultGravity = new Vector3(0f, -9.81f, 0f);
        static Dictionary<(Collider, Collider), bool> s_Contacts = new Dictionary<(Collider, Collider), bool>();

        public static Vector3 gravity { get; set; } = s_DefaultGravity;

        internal static void Reset() {
            s_Contacts.Clear();
            gravity = s_DefaultGravity;
        }

        static List<Collider> Colliders(int layerMask, QueryTriggerInteraction query) {
            var list = new List<Collider>();
            foreach (GameObject go in Host.s_Objects) {
                if (go.m_Destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.m_Components)
                    if (c is Collider col && col.active && !(col.isTrigger && query == QueryTriggerInteraction.Ignore)) list.Add(col);
            }
            return list;
        }

        // Where a ray from o along unit d enters box b (t < 0: o is inside).
        static bool Enter(Vector3 o, Vector3 d, Bounds b, out float t, out Vector3 normal) {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 min = b.min, max = b.max;
            normal = -d;
            t = 0f;
            for (int i = 0; i < 3; i++) {
                if (Mathf.Abs(At(d, i)) < 1e-8f) {
                    if (At(o, i) < At(min, i) || At(o, i) > At(max, i)) return false;
                    continue;
                }
                float t1 = (At(min, i) - At(o, i)) / At(d, i), t2 = (At(max, i) - At(o, i)) / At(d, i);
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) {
                    tmin = t1;
                    normal = Axis(i, At(d, i) > 0 ? -1f : 1f);
                }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax || tmax < 0f) return false;
            }
            t = tmin;
            return true;
        }

        static float At(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        static Vector3 Axis(int i, float s) { return new Vector3(i == 0 ? s : 0f, i == 1 ? s : 0f, i == 2 ? s : 0f); }

        static Vector3 Clamp(Vector3 p, Bounds b) { return Vector3.Max(b.min, Vector3.Min(b.max, p)); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
                int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) {
            hitInfo = default(RaycastHit);
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            bool found = false;
            foreach (Collider c in Colliders(layerMask, queryTriggerInteraction))
                if (Enter(origin, d, c.bounds, out float t, out Vector3 n) && t >= 0f && t <= maxDistance && (!found || t < hitInfo.distance)) {
                    hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
                    found = true;
                }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
                int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        // The box sweeps as its center against each collider's bounds grown by the half extents (orientation ignored).
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance = float.PositiveInfinity,
                int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) {
            var hits = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders(layerMask, queryTriggerInteraction)) {
                Bounds b = c.bounds;
                var grown = new Bounds(b.center, b.size + halfExtents * 2f);
                if (!Enter(center, d, grown, out float t, out Vector3 n) || t > maxDistance) continue;
                // For a collider the box already overlaps at the start, the point here is the box
                // center clamped into the collider's bounds. Unity returns the zero vector as the
                // point in this case, with distance 0 and the normal opposite to the sweep, as
                // here.
                if (t < 0f) hits.Add(new RaycastHit { point = Clamp(center, b), normal = -d, distance = 0f, collider = c });
                else hits.Add(new RaycastHit { point = Clamp(center + d * t, b), normal = n, distance = t, collider = c });
            }
            return hits.ToArray();
        }

        // One physics step: move bodies, then overlaps give trigger and collision messages; solids are pushed apart.
        internal static void Simulate(float dt) {
            foreach (GameObject go in Host.s_Objects.ToArray())
                if (!go.m_Destroyed && go.activeInHierarchy)
                    foreach (Component c in go.m_Components.ToArray())
                        if (c is Rigidbody rb && !rb.m_Destroyed) rb.Integrate(dt);
            List<Collider> cols = Colliders(-1, QueryTriggerInteraction.Collide);
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++) {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == rb || !a.active || !b.active) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool dynA = ra != null && !ra.isKinematic, dynB = rb != null && !rb.isKinematic;
                    if (!trigger && !dynA && !dynB) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    bool stay = s_Contacts.ContainsKey(key);
                    now[key] = trigger;
                    if (trigger) {
                        Send(a, stay ? "OnTriggerStay" : "OnTriggerEnter", b);
                        Send(b, stay ? "OnTriggerStay" : "OnTriggerEnter", a);
                    } else {
                        // When both bodies are dynamic, only a's body is pushed out and only its
                        // velocity is changed. Unity resolves the contact between both bodies by
                        // their masses.
                        Collide(dynA ? a : b, dynA ? b : a, stay ? "OnCollisionStay" : "OnCollisionEnter");
                    }
                }
            foreach (var pair in s_Contacts) {
                if (now.ContainsKey(pair.Key)) continue;
                Collider a = pair.Key.Item1, b = pair.Key.Item2;
                if (!a.active || !b.active) continue;
                if (pair.Value) {
                    Send(a, "OnTriggerExit", b);
                    Send(b, "OnTriggerExit", a);
                } else {
                    Send(a, "OnCollisionExit", new Collision { collider = b });
                    Send(b, "OnCollisionExit", new Collision { collider = a });
                }
            }
            s_Contacts = now;
        }

        static void Send(Collider c, string message, object arg) {
            Host.SendToObject(c.gameObject, message, arg);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) Host.SendToObject(rb.gameObject, message, arg);
        }

        // Pushes the body of self out of other along the axis of least penetration.
        static void Collide(Collider self, Collider other, string message) {
            Rigidbody body = self.attachedRigidbody, otherBody = other.attachedRigidbody;
            Bounds bs = self.bounds, bo = other.bounds;
            int axis = 0;
            float depth = float.PositiveInfinity, sign = 1f;
            for (int i = 0; i < 3; i++) {
                float d = Mathf.Min(At(bs.max, i) - At(bo.min, i), At(bo.max, i) - At(bs.min, i));
                if (d < depth) {
                    depth = d;
                    axis = i;
                    sign = At(bs.center, i) >= At(bo.center, i) ? 1f : -1f;
                }
            }
            Vector3 n = Axis(axis, sign);
            Vector3 vSelf = body.velocity, vOther = otherBody != null ? otherBody.velocity : Vector3.zero;
            body.transform.position += n * depth;
            float into = Vector3.Dot(body.velocity, n);
            // Only the velocity component into the surface is removed, so there is no bounce or
            // friction. Unity applies the colliders' physic material bounciness and friction.
            if (into < 0f) body.velocity -= n * into;
            Vector3 point = Clamp(bs.center, bo);
            Send(self, message, new Collision {
                collider = other, relativeVelocity = vOther - vSelf,
                contacts = new[] { new ContactPoint { point = point, normal = n, thisCollider = self, otherCollider = other } }
            });
            Send(other, message, new Collision {
                collider = self, relativeVelocity = vSelf - vOther,
                contacts = new[] { new ContactPoint { point = point, normal = -n, thisCollider = other, otherCollider = self } }
            });
        }
    }
}
