// Stand-in for LTBezierPath (LeanTween, asset-store tweening package): a chain of cubic Bézier curves, 4 points each
// in LeanTween's order (start, end control, start control, end); point(t) spreads t over the curves by their length.
using UnityEngine;

public class LTBezierPath {
    public bool orientToPath;
    readonly Vector3[] pts;
    readonly float[] lengths;
    readonly float length;

    public LTBezierPath(Vector3[] pts) {
        this.pts = pts;
        lengths = new float[pts.Length / 4];
        for (int c = 0; c < lengths.Length; c++) {
            Vector3 last = Curve(c, 0f);
            for (int i = 1; i <= 20; i++) {
                Vector3 p = Curve(c, i / 20f);
                lengths[c] += (p - last).magnitude;
                last = p;
            }
            length += lengths[c];
        }
    }

    public Vector3 point(float ratio) {
        if (lengths.Length == 0) return Vector3.zero;
        float d = Mathf.Clamp01(ratio) * length;
        for (int c = 0; c < lengths.Length; c++) {
            if (d <= lengths[c] || c == lengths.Length - 1) return Curve(c, lengths[c] > 0f ? Mathf.Clamp01(d / lengths[c]) : 1f);
            d -= lengths[c];
        }
        return Vector3.zero;
    }

    Vector3 Curve(int c, float t) {
        Vector3 p0 = pts[c * 4], c1 = pts[c * 4 + 2], c2 = pts[c * 4 + 1], p1 = pts[c * 4 + 3];
        float u = 1f - t;
        return u * u * u * p0 + 3f * u * u * t * c1 + 3f * u * t * t * c2 + t * t * t * p1;
    }
}
