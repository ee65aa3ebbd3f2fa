// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): named scenes built by the builders registered with Host.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        internal sealed class Data {
            public int handle;
            public string name;
            public bool loaded, building;
        }

        static int s_NextHandle;
        static Data s_Active, s_DontDestroy;
        internal static Data s_Building;
        internal static readonly List<Data> s_Scenes = new List<Data>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, LoadSceneMode, AsyncOperation)>();

        internal static Data Find(int handle) {
            foreach (Data d in s_Scenes) if (d.handle == handle) return d;
            return s_DontDestroy != null && s_DontDestroy.handle == handle ? s_DontDestroy : null;
        }

        internal static Data DontDestroyScene {
            get { return s_DontDestroy ??= new Data { handle = ++s_NextHandle, name = "DontDestroyOnLoad", loaded = true }; }
        }

        internal static Data ActiveData() {
            if (s_Active == null) {
                if (s_Scenes.Count == 0) s_Scenes.Add(new Data { handle = ++s_NextHandle, name = "Untitled", loaded = true });
                s_Active = s_Scenes[0];
            }
            return s_Active;
        }

        internal static int BuildIndex(string name) { return Host.s_SceneNames.IndexOf(name); }

        public static int sceneCount { get { return s_Scenes.Count; } }
        public static Scene GetActiveScene() { return new Scene(ActiveData().handle); }
        public static Scene GetSceneAt(int index) { return new Scene(s_Scenes[index].handle); }

        public static Scene GetSceneByName(string name) {
            foreach (Data d in s_Scenes) if (d.name == name) return new Scene(d.handle);
            return default(Scene);
        }

        public static bool SetActiveScene(Scene scene) {
            Data d = scene.data;
            if (d == null || !d.loaded || d == s_DontDestroy) return false;
            s_Active = d;
            return true;
        }

        public static void LoadScene(string sceneName) { Queue(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { return Queue(sceneName, mode); }

        static AsyncOperation Queue(string name, LoadSceneMode mode) {
            if (!Host.s_Builders.ContainsKey(name)) {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            s_Pending.Add((name, mode, op));
            return op;
        }

        public static bool UnloadScene(string sceneName) {
            foreach (Data d in s_Scenes)
                if (d.name == sceneName) {
                    // Even the only loaded scene is unloaded here, which leaves s_Active null,
                    // whereas Unity refuses to unload the last loaded scene.
                    Unload(d);
                    return true;
                }
            return false;
        }

        public static void MergeScenes(Scene sourceScene, Scene destinationScene) {
            Data src = sourceScene.data, dst = destinationScene.data;
            if (src == null || dst == null || src == dst) return;
            foreach (GameObject go in Host.s_Objects.ToArray())
                if (go.m_Scene == src && go.transform.parent == null) go.SetScene(dst);
            s_Scenes.Remove(src);
            src.loaded = false;
            if (s_Active == src) s_Active = dst;
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene) {
            Data d = scene.data;
            // A child object is skipped silently here, whereas Unity reports an error, since only
            // root objects can move between scenes.
            if (d != null && go.transform.parent == null) go.SetScene(d);
        }

        static void Unload(Data d) {
            foreach (GameObject go in Host.s_Objects.ToArray())
                if (go.m_Scene == d && go.transform.parent == null) Host.DestroyNow(go);
            s_Scenes.Remove(d);
            d.loaded = false;
            if (s_Active == d) s_Active = s_Scenes.Count > 0 ? s_Scenes[0] : null;
        }

        // Pending loads take effect at the start of the next frame, as in Unity.
        internal static void RunPending() {
            var pending = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var p in pending) Load(p.name, p.mode, p.op);
        }

        static void Load(string name, LoadSceneMode mode, AsyncOperation op) {
            if (mode == LoadSceneMode.Single) {
                foreach (Data old in s_Scenes.ToArray()) Unload(old);
                Time.s_LevelLoad = Time.s_Time;
            }
            var d = new Data { handle = ++s_NextHandle, name = name, building = true };
            s_Scenes.Add(d);
            if (s_Active == null) s_Active = d;
            Data outer = s_Building;
            s_Building = d;
            try {
                Host.s_Builders[name]();
            } catch (Exception e) {
                Debug.LogException(e);
            }
            s_Building = outer;
            d.building = false;
            d.loaded = true;
            foreach (GameObject go in Host.s_Objects.ToArray())
                if (go.m_Scene == d && go.transform.parent == null) Host.Activate(go);
            op.Complete();
        }

        internal static void Reset() {
            s_Scenes.Clear();
            s_Pending.Clear();
            s_Active = s_DontDestroy = s_Building = null;
        }
    }
}
