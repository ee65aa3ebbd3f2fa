// Stand-in for UnityEngine.GameObject (Unity engine): components, hierarchy activity, layer, tag and scene membership.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal SceneManager.Data m_Scene;
        readonly Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true) {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool place) {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (place) SetScene(Host.TargetScene());
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws for a tag not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string tag) { return this.tag == tag; }
        public Scene scene { get { return new Scene(m_Scene != null ? m_Scene.handle : 0); } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy {
            get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (!was && activeInHierarchy) Host.Activate(this);
            else if (was && !activeInHierarchy) Host.Deactivate(this);
        }

        internal void SetScene(SceneManager.Data scene) {
            if (m_Scene == null && scene != null) {
                Host.s_Objects.Add(this);
                foreach (Component c in m_Components) if (c is MonoBehaviour mb) Host.s_Behaviours.Add(mb);
            }
            m_Scene = scene;
            foreach (Transform child in m_Transform.m_Children) child.m_GameObject.SetScene(scene);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            ApplyDefaults(c);
            m_Components.Add(c);
            if (m_Scene != null && c is MonoBehaviour mb) Host.s_Behaviours.Add(mb);
            Host.ActivateComponent(c);
            return c;
        }

        public T GetComponent<T>() {
            foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type) {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() {
            var list = new List<T>();
            foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive) {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components) if (c is T t && !c.m_Destroyed) list.Add(t);
            foreach (Transform child in go.m_Transform.m_Children) Collect(child.m_GameObject, list, includeInactive);
        }

        public T GetComponentInParent<T>() {
            for (Transform t = m_Transform; t != null; t = t.m_Parent) {
                if (!t.m_GameObject.activeInHierarchy) continue;
                T found = t.m_GameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }
}
