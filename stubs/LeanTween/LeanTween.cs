// Stand-in for LeanTween (asset-store tweening package): tweens advanced by a hidden object each frame, with the easings called.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour {
    static LeanTween instance;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) {
        return Add(new LTDescr { target = gameObject, onUpdateFloat = callOnUpdate, fromFloat = from, toFloat = to, time = time });
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) {
        return Add(new LTDescr { target = gameObject, moveLocal = true, to = to, time = time });
    }

    static LTDescr Add(LTDescr tween) {
        if (instance == null) {
            var go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<LeanTween>();
        }
        instance.tweens.Add(tween);
        return tween;
    }

    void Update() {
        foreach (var tween in tweens.ToArray()) {
            if (!tween.Update(Time.deltaTime)) tweens.Remove(tween);
        }
    }

    public static float easeInOutQuad(float start, float end, float val) {
        return start + (end - start) * Ease(LeanTweenType.easeInOutQuad, val);
    }

    // Eased ratio for a linear ratio t in [0, 1].
    internal static float Ease(LeanTweenType type, float t) {
        switch (type) {
            case LeanTweenType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case LeanTweenType.easeInOutElastic:
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                float s = Mathf.Sin((20f * t - 11.125f) * (2f * Mathf.PI / 4.5f));
                return t < 0.5f ? -0.5f * Mathf.Pow(2f, 20f * t - 10f) * s : 0.5f * Mathf.Pow(2f, -20f * t + 10f) * s + 1f;
            default:
                return t;
        }
    }
}
