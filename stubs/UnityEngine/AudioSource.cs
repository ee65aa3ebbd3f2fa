// Stand-in for UnityEngine.AudioSource (Unity engine): keeps its settings, sounds nothing; plays for its clip's length (over pitch) of Time.time, or on while it loops.
using UnityEngine.Audio;

namespace UnityEngine {
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool playOnAwake = true;
        public float spatialBlend;
        public float dopplerLevel = 1;
        public float minDistance = 1;
        public float maxDistance = 500;
        public AudioRolloffMode rolloffMode;
        public AudioMixerGroup outputAudioMixerGroup;

        bool _playing, _paused;
        float _at, _since;

        /// <summary>
        /// Playback here moves with Time.time, so it slows and stops with Time.timeScale, whereas
        /// Unity's audio plays on whatever the time scale.
        /// </summary>
        float Position => _at + (_playing && !_paused ? (Time.time - _since) * pitch : 0);

        public bool isPlaying => _playing && !_paused && isActiveAndEnabled && clip != null && (loop || Position < clip.length);

        public float time {
            get {
                if (clip == null || clip.length <= 0) return 0;
                return loop ? Mathf.Repeat(Position, clip.length) : Mathf.Min(Position, clip.length);
            }
            set { _at = value; _since = Time.time; }
        }

        public void Play() {
            if (_playing) _at = 0;
            _since = Time.time;
            _playing = true;
            _paused = false;
        }

        public void Stop() {
            _playing = _paused = false;
            _at = 0;
        }

        public void Pause() {
            if (!_playing || _paused) return;
            _at = Position;
            _paused = true;
        }
    }
}
