// Stand-in for MEC.Timing (More Effective Coroutines, asset-store package): IEnumerator<float> coroutines run by a hidden object each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MEC {
    public class Timing : MonoBehaviour {
        // A yielded float is the Time.time to resume at; WaitForOneFrame resumes in the next frame.
        public const float WaitForOneFrame = float.NegativeInfinity;

        class Routine {
            public int Id;
            public IEnumerator<float> Body;
            public float ResumeAt;
            public int SteppedFrame;
        }

        static Timing instance;
        static int lastId;
        readonly List<Routine> routines = new List<Routine>();

        public static float WaitForSeconds(float waitTime) => Time.time + waitTime;

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine) {
            if (instance == null) {
                var go = new GameObject("MEC Timing");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Timing>();
            }
            var routine = new Routine { Id = ++lastId, Body = coroutine };
            instance.routines.Add(routine);
            instance.Step(routine);
            return new CoroutineHandle(routine.Id);
        }

        public static CoroutineHandle CallDelayed(float delay, Action action) => RunCoroutine(Delayed(delay, action));

        static IEnumerator<float> Delayed(float delay, Action action) {
            yield return WaitForSeconds(delay);
            action();
        }

        public static int KillCoroutines(CoroutineHandle handle) {
            if (instance == null || !handle.IsValid) return 0;
            return instance.routines.RemoveAll(r => r.Id == handle.Id);
        }

        internal static bool IsRunning(CoroutineHandle handle) =>
            instance != null && handle.IsValid && instance.routines.Exists(r => r.Id == handle.Id);

        void Step(Routine routine) {
            routine.SteppedFrame = Time.frameCount;
            bool more;
            try {
                more = routine.Body.MoveNext();
            } catch (Exception e) {
                Debug.LogException(e);
                more = false;
            }
            if (more) {
                routine.ResumeAt = routine.Body.Current;
            } else {
                routines.Remove(routine);
            }
        }

        void Update() {
            foreach (var routine in routines.ToArray()) {
                if (routine.SteppedFrame == Time.frameCount || !routines.Contains(routine)) continue;
                if (Time.time >= routine.ResumeAt) Step(routine);
            }
        }
    }
}
