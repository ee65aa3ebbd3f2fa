// Stand-in for UnityEngine.Object (Unity engine): identity, destroyed-as-null, Destroy, Instantiate (deep clone), Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        static int s_NextId;
        /// <summary>
        /// Ids count up from 1 in creation order across every stub object type. Unity assigns its
        /// own instance ids, which are not such a counter.
        /// </summary>
        readonly int m_Id = ++s_NextId;
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return m_Id; }
        public override int GetHashCode() { return m_Id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_Destroyed; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b) {
            bool da = Dead(a), db = Dead(b);
            return da || db ? da && db : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }

        public static void Destroy(Object obj, float t = 0f) { Host.DestroyLater(obj, t); }
        public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null && go.m_Scene != null) go.transform.root.gameObject.SetScene(SceneManagement.SceneManager.DontDestroyScene);
        }

        public static T FindObjectOfType<T>() where T : Object {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            var list = new List<T>();
            foreach (GameObject go in Host.s_Objects) {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (go is T g) list.Add(g);
                foreach (Component c in go.m_Components) if (c is T t && !c.m_Destroyed) list.Add(t);
            }
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            return Clone(original, position, rotation, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
            return Clone(original, position, rotation, parent);
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Clone(original, null, null, parent); }

        static T Clone<T>(T original, Vector3? pos, Quaternion? rot, Transform parent) where T : Object {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            GameObject root = CloneTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) {
                    CopyFields(c, pair.Value, map);
                    if (c is Behaviour b) ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
                    ApplyDefaults(pair.Value);
                }
            root.name = src.name + "(Clone)";
            Transform rt = root.transform;
            if (parent != null) rt.SetParent(parent, pos.HasValue);
            if (pos.HasValue) rt.position = pos.Value;
            if (rot.HasValue) rt.rotation = rot.Value;
            root.SetScene(parent != null ? parent.gameObject.m_Scene : Host.TargetScene());
            Host.Activate(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map) {
            var go = new GameObject(src.name, false);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            Transform st = src.transform, dt = go.transform;
            map[st] = dt;
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            foreach (Component c in src.m_Components) {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                go.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children) {
                if (child.m_Destroyed) continue;
                Transform ct = CloneTree(child.gameObject, map).transform;
                ct.m_Parent = dt;
                dt.m_Children.Add(ct);
            }
            return go;
        }

        // ---- serialization as Unity's: which fields, deep copies, defaults ----
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        static bool IsBase(Type t) {
            return t == null || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(object) || t == typeof(ValueType);
        }

        /// <summary>
        /// For the stub classes themselves, private fields are copied too. This stands in for the
        /// engine data that Unity copies natively when instantiating its own types, where managed
        /// classes copy only public or SerializeField fields.
        /// </summary>
        static bool IsStub(Type t) { return t.Assembly == typeof(Object).Assembly; }

        internal static FieldInfo[] SerializedFields(Type type) {
            lock (s_Fields) {
                if (s_Fields.TryGetValue(type, out FieldInfo[] found)) return found;
                var list = new List<FieldInfo>();
                for (Type t = type; !IsBase(t); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || IsStub(t)) list.Add(f);
                    }
                return s_Fields[type] = list.ToArray();
            }
        }

        static bool IsSerializableClass(Type t) {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsArray && t != typeof(string)
                && !(t.Namespace ?? "").StartsWith("System") && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0) {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                if (CopyValue(f.FieldType, f.GetValue(src), map, depth, out object v)) f.SetValue(dst, v);
        }

        static bool CopyValue(Type t, object v, Dictionary<Object, Object> map, int depth, out object result) {
            result = v;
            if (v == null || t.IsValueType || v is string) return true;
            if (v is Object o) {
                if (map.TryGetValue(o, out Object mapped)) result = mapped;
                return true;
            }
            if (depth > 10) return false;
            if (v is Array a && a.Rank == 1) {
                Type et = t.IsArray ? t.GetElementType() : v.GetType().GetElementType();
                Array na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(et, a.GetValue(i), map, depth + 1, out object e) ? e : a.GetValue(i), i);
                result = na;
                return true;
            }
            Type vt = v.GetType();
            if (IsList(vt)) {
                Type et = vt.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)v) nl.Add(CopyValue(et, item, map, depth + 1, out object e) ? e : item);
                result = nl;
                return true;
            }
            if (IsSerializableClass(vt)) {
                object n;
                try { n = Activator.CreateInstance(vt, true); } catch (Exception) { return IsStub(vt); }
                CopyFields(v, n, map, depth + 1);
                result = n;
                return true;
            }
            return IsStub(vt);
        }

        internal static void ApplyDefaults(object target, int depth = 0) {
            if (target == null || depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType())) {
                if (IsStub(f.DeclaringType) && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                Type t = f.FieldType;
                object v = f.GetValue(target);
                if (v == null) {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray && t.GetArrayRank() == 1) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t)) v = Activator.CreateInstance(t);
                    else if (IsSerializableClass(t)) v = New(t);
                    if (v != null) f.SetValue(target, v);
                }
                if (v is Array a && IsSerializableClass(t.GetElementType())) {
                    for (int i = 0; i < a.Length; i++) {
                        if (a.GetValue(i) == null) a.SetValue(New(t.GetElementType()), i);
                        ApplyDefaults(a.GetValue(i), depth + 1);
                    }
                } else if (v is IList l && IsList(t) && IsSerializableClass(t.GetGenericArguments()[0])) {
                    foreach (object item in l) ApplyDefaults(item, depth + 1);
                } else if (v != null && IsSerializableClass(t)) ApplyDefaults(v, depth + 1);
            }
        }

        static object New(Type t) {
            try { return Activator.CreateInstance(t, true); } catch (Exception) { return null; }
        }
    }
}
