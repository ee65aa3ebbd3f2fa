/*
 * Each frame, the transforms registered through RegisterAudioSource are checked against the camera
 * given to InitCamera, and every AudioSource under each one is switched on or off; until
 * InitCamera is called, nothing is culled.
 */
using System.Collections.Generic;
using UnityEngine;

// Culls the registered sounds by distance: their AudioSources are enabled only within CullDistance of the camera.
public class DistanceCullManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the last manager to wake is the one held here.
    /// </summary>
    public static DistanceCullManager Instance;

    public float CullDistance = 300f;

    private readonly List<Transform> _sounds = new List<Transform>();
    private Transform _camera;

    void Awake() {
        Instance = this;
    }

    public void RegisterAudioSource(Transform sound) {
        // A transform registered twice is kept only once.
        if (!_sounds.Contains(sound)) {
            _sounds.Add(sound);
        }
    }

    public void InitCamera(Transform cam) {
        _camera = cam;
    }

    void Update() {
        if (_camera == null) {
            return;
        }
        // Compared squared, without a square root: at 300, a sound 299 away (89401 ≤ 90000) plays.
        float maxSqr = CullDistance * CullDistance;
        Vector3 camPos = _camera.position;
        // Walked backwards so RemoveAt doesn't skip the next entry.
        for (int i = _sounds.Count - 1; i >= 0; i--) {
            if (_sounds[i] == null) {
                _sounds.RemoveAt(i);
                continue;
            }
            bool near = (_sounds[i].position - camPos).sqrMagnitude <= maxSqr;
            foreach (var source in _sounds[i].GetComponentsInChildren<AudioSource>()) {
                source.enabled = near;
            }
        }
    }
}
