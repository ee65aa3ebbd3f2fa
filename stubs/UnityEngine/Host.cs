// The stand-in's one addition to Unity's API: the host runs Unity's player loop on simulated time and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class Host {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        internal static readonly List<string> s_SceneNames = new List<string>();
        internal static readonly List<string> s_Clicks = new List<string>();
        internal static readonly List<(string label, string text)> s_Typed = new List<(string, string)>();
        static readonly List<(Object obj, double at)> s_ToDestroy = new List<(Object, double)>();
        internal static int s_PrefabDepth, s_FixedSteps;
        internal static float? s_Slide;

        public static Vector3 mousePosition;
        public static IReadOnlyList<string> GuiLabels => GUI.s_Drawn;  // the IMGUI window titles, labels and toggles drawn in the last frame

        public static void RegisterScene(string name, Action build) {
            if (!s_Builders.ContainsKey(name)) s_SceneNames.Add(name);
            s_Builders[name] = build;
        }

        public static GameObject Prefab(Func<GameObject> build) {
            s_PrefabDepth++;
            try { return build(); } finally { s_PrefabDepth--; }
        }

        public static void SetKey(KeyCode key, bool held) { Input.SetKey(key, held); }
        public static void MouseDelta(float dx, float dy) { Input.s_MouseDelta = new Vector2(dx, dy); }
        public static void Click(string buttonText) { s_Clicks.Add(buttonText); }
        public static void Type(string label, string text) { s_Typed.Add((label, text)); }
        public static void Slide(float value) { s_Slide = value; }

        public static void Step(int frames = 1) {
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Reset() {
            foreach (GameObject go in s_Objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_ToDestroy.Clear();
            s_Clicks.Clear();
            s_Typed.Clear();
            s_Slide = null;
            s_FixedSteps = 0;
            mousePosition = Vector3.zero;
            SceneManager.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Physics.Reset();
            GUI.Reset();
            Time.Reset();
        }

        // One frame in Unity's order.
        static void Frame() {
            SceneManager.RunPending();
            RunStarts();
            if (Time.s_Time - Time.s_FixedTime > 1 / 3.0) Time.s_FixedTime = Time.s_Time - 1 / 3.0;
            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-7) {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixed = true;
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                s_FixedSteps++;
                RunCoroutines(Coroutine.Wait.Fixed);
                Time.s_InFixed = false;
            }
            RunStarts();
            Broadcast("Update");
            RunCoroutines(Coroutine.Wait.Frame);
            Broadcast("LateUpdate");
            GUI.BeginFrame();
            // OnGUI runs once per frame here, as a Repaint event, whereas Unity calls it several
            // times a frame, for layout and for each input event.
            Broadcast("OnGUI");
            s_Clicks.Clear();  // what no control took in its frame is lost
            s_Slide = null;
            RunCoroutines(Coroutine.Wait.EndOfFrame);
            (Object obj, double at)[] due;
            lock (s_ToDestroy) due = s_ToDestroy.ToArray();
            foreach (var d in due)
                if (d.at <= Time.s_Time + 1e-7) {
                    lock (s_ToDestroy) s_ToDestroy.Remove(d);
                    DestroyNow(d.obj);
                }
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            Input.EndFrame();
            Time.s_Delta = Time.FrameSeconds * Time.timeScale;
            Time.s_Time += Time.s_Delta;
            Time.s_Unscaled += Time.FrameSeconds;
            Time.frameCount++;
        }

        static bool Runs(MonoBehaviour b) {
            return !b.m_Destroyed && b.m_Enabled && Live(b.m_GameObject) && b.m_GameObject.activeInHierarchy;
        }

        static void RunStarts() {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (!b.m_Started && b.m_Awoken && Runs(b)) {
                    b.m_Started = true;
                    if (b.Send("Start") is IEnumerator e) StartCoroutine(b, e);
                }
        }

        // Those enabled during the pass get the message from the next pass on.
        static void Broadcast(string message) {
            foreach (MonoBehaviour b in s_Behaviours.FindAll(x => x.m_Started && Runs(x) && x.HasMessage(message)))
                if (Runs(b)) b.Send(message);
        }

        // Sends a physics message to every script on the object (Unity sends these to disabled scripts too).
        internal static void SendToObject(GameObject go, string message, object arg) {
            if (go == null || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed) b.Send(message, arg);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy || owner.m_GameObject.m_Scene == null) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            s_Coroutines.Add(c);
            c.Step();
            return c;
        }

        static void RunCoroutines(Coroutine.Wait phase) {
            foreach (Coroutine c in s_Coroutines.ToArray()) {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy) { c.Stop(); continue; }
                bool mine = phase == Coroutine.Wait.Frame ? c.m_Wait != Coroutine.Wait.Fixed && c.m_Wait != Coroutine.Wait.EndOfFrame : c.m_Wait == phase;
                if (mine && c.Ready(phase == Coroutine.Wait.EndOfFrame)) c.Step();
            }
        }

        static void StopAll(MonoBehaviour b) {
            foreach (Coroutine c in s_Coroutines) if (c.m_Owner == b) c.Stop();
        }

        // ---- lifecycle ----
        internal static SceneManager.Data TargetScene() {
            return s_PrefabDepth > 0 ? null : SceneManager.s_Building ?? SceneManager.ActiveData();
        }

        static bool Live(GameObject go) { return go.m_Scene != null && !go.m_Scene.building && !go.m_Destroyed; }

        internal static void Activate(GameObject go) {
            if (Live(go) && go.activeInHierarchy) ActivateTree(go);
        }

        static void ActivateTree(GameObject go) {
            if (!go.m_ActiveSelf || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray()) ActivateComponent(c);
            foreach (Transform t in go.transform.m_Children.ToArray()) ActivateTree(t.m_GameObject);
        }

        // Awake once, then OnEnable if enabled, when the component exists in an active object of a built scene.
        internal static void ActivateComponent(Component c) {
            if (!(c is MonoBehaviour b) || b.m_Destroyed || !Live(b.m_GameObject) || !b.m_GameObject.activeInHierarchy) return;
            if (!b.m_Awoken) {
                b.m_Awoken = true;
                b.Send("Awake");
            }
            if (b.m_Enabled && !b.m_OnEnabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy) {
                b.m_OnEnabled = true;
                b.Send("OnEnable");
            }
        }

        internal static void Deactivate(GameObject go) {
            if (Live(go)) DeactivateTree(go);
        }

        static void DeactivateTree(GameObject go) {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour b) Disable(b);
            foreach (Transform t in go.transform.m_Children.ToArray()) DeactivateTree(t.m_GameObject);
        }

        static void Disable(MonoBehaviour b) {
            StopAll(b);
            if (!b.m_OnEnabled) return;
            b.m_OnEnabled = false;
            b.Send("OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour b) {
            if (!Live(b.m_GameObject) || !b.m_GameObject.activeInHierarchy || !b.m_Awoken) return;
            if (b.m_Enabled && !b.m_OnEnabled) {
                b.m_OnEnabled = true;
                b.Send("OnEnable");
            } else if (!b.m_Enabled && b.m_OnEnabled) {
                b.m_OnEnabled = false;
                b.Send("OnDisable");
            }
        }

        // ---- destruction ----
        internal static void DestroyLater(Object obj, float t) {
            lock (s_ToDestroy) if (obj != null) s_ToDestroy.Add((obj, Time.s_Time + t));  // a finalizer may call it
        }

        internal static void DestroyNow(Object obj) {
            if (obj == null) return;
            if (obj is GameObject go) {
                if (Live(go) && go.activeInHierarchy) DeactivateTree(go);
                DestroyTree(go);
                Transform p = go.transform.m_Parent;
                if (p != null) p.m_Children.Remove(go.transform);
            } else if (obj is Transform) {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            } else if (obj is Component c) {
                if (c is MonoBehaviour b) {
                    Disable(b);
                    if (b.m_Awoken) b.Send("OnDestroy");
                }
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
            } else {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyTree(GameObject go) {
            foreach (Transform t in go.transform.m_Children.ToArray()) DestroyTree(t.m_GameObject);
            foreach (Component c in go.m_Components.ToArray()) {
                if (c is MonoBehaviour b) {
                    StopAll(b);
                    if (b.m_Awoken) b.Send("OnDestroy");
                }
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
        }
    }
}
