// Stand-in for LeanTweenPath (LeanTween, asset-store tweening package): a path's points (local to this object, in
// LTBezierPath's order); vec3 gives them in world space.
using UnityEngine;

public class LeanTweenPath : MonoBehaviour {
    public Vector3[] points;

    public Vector3[] vec3 {
        get {
            var world = new Vector3[points.Length];
            for (int i = 0; i < points.Length; i++) world[i] = transform.TransformPoint(points[i]);
            return world;
        }
    }
}
