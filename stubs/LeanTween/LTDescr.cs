// Stand-in for LTDescr (LeanTween, asset-store tweening package): one running tween, advanced by LeanTween each frame.
using System;
using UnityEngine;

public class LTDescr {
    internal GameObject target;
    internal float time, passed;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action<float> onUpdateFloat;
    internal float fromFloat, toFloat;
    internal bool moveLocal, started;
    internal Vector3 from, to;

    public LTDescr setEase(LeanTweenType easeType) {
        ease = easeType;
        return this;
    }

    // Advances the tween; false once it has finished (or its object is gone).
    internal bool Update(float deltaTime) {
        if (target == null) return false;
        if (!started) {
            started = true;
            if (moveLocal) from = target.transform.localPosition;
        }
        passed += deltaTime;
        float ratio = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
        float e = LeanTween.Ease(ease, ratio);
        if (moveLocal) {
            target.transform.localPosition = Vector3.LerpUnclamped(from, to, e);
        } else {
            onUpdateFloat?.Invoke(fromFloat + (toFloat - fromFloat) * e);
        }
        return ratio < 1f;
    }
}
