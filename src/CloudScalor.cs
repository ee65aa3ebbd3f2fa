/*
 * Each physics step moves the cloud's scale toward the current weather's CloudSize, blending from
 * the last applied size by the controller's lightingVal, and lifts the clouds as they shrink.
 */
using UnityEngine;

public class CloudScalor : MonoBehaviour {
    private Collider[] cols;
    private Vector3 baseScale;
    private Vector3 origin;
    private float _lastSize;

    private void Awake() {
        baseScale = transform.localScale;
        cols = GetComponentsInChildren<Collider>();
        origin = transform.localPosition;
    }

    private void FixedUpdate() {
        DayNightController dayNightController = DayNightController.Instance;
        float cloudSize = dayNightController.currentWeather.CloudSize;

        if (cloudSize != _lastSize) {
            cloudSize = Mathf.Lerp(_lastSize, cloudSize, dayNightController.lightingVal);
            _lastSize = cloudSize;
            Vector3 size = baseScale * cloudSize;
            transform.localScale = size;
            // Size 1 keeps the original position; size 0.5 raises it 50 units.
            Vector3 pos = 100 * Vector3.up * (1 - cloudSize);
            transform.localPosition = origin + pos;
        }
    }
}
