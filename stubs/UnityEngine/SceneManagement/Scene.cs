// Stand-in for UnityEngine.SceneManagement.Scene (Unity engine): a handle to a scene kept by SceneManager.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
    public struct Scene {
        readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }
        internal SceneManager.Data data { get { return SceneManager.Find(m_Handle); } }

        public int handle { get { return m_Handle; } }
        public string name { get { return data?.name; } }
        public bool isLoaded { get { SceneManager.Data d = data; return d != null && d.loaded; } }
        public int buildIndex { get { return data != null ? SceneManager.BuildIndex(data.name) : -1; } }
        public bool IsValid() { return data != null; }

        /// <summary>
        /// An invalid scene gives an empty array here, and whether the scene is loaded isn't
        /// checked; Unity throws ArgumentException for a scene that isn't loaded.
        /// </summary>
        public GameObject[] GetRootGameObjects() {
            var list = new List<GameObject>();
            SceneManager.Data d = data;
            foreach (GameObject go in Host.s_Objects)
                if (d != null && go.m_Scene == d && !go.m_Destroyed && go.transform.parent == null) list.Add(go);
            return list.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && s.m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }
}
