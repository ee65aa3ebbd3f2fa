// Stand-in for UnityEngine.ParticleSystem (Unity engine): keeps its settings and counts emitted particles, draws nothing; modules are structs forwarding to it.
namespace UnityEngine {
    public class ParticleSystem : Component {
        bool _playing;
        /// <summary>
        /// The count changes only through Emit and Clear. Playing emits nothing over time and
        /// particles never expire, whereas Unity spawns by the emission rate and removes particles
        /// after their lifetime.
        /// </summary>
        int _particleCount;
        float _duration = 5;
        float _simulationSpeed = 1;
        MinMaxGradient _startColor = new MinMaxGradient(Color.white);
        MinMaxCurve _startLifetime = new MinMaxCurve(5);
        bool _emissionEnabled = true;
        MinMaxCurve _rateOverTime = new MinMaxCurve(10);
        MinMaxCurve _rateOverDistance = new MinMaxCurve(0);

        /// <summary>
        /// This stays false until Play is called; there is no play-on-awake here. In Unity a system
        /// with the default playOnAwake setting starts playing when it is enabled.
        /// </summary>
        public bool isPlaying => _playing;
        public int particleCount => _particleCount;
        public float duration => _duration;
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public Color startColor { get => _startColor.color; set => _startColor.color = value; }
        public float startLifetime { get => _startLifetime.constant; set => _startLifetime.constant = value; }
        public float emissionRate { get => _rateOverTime.constant; set => _rateOverTime.constant = value; }

        public void Play(bool withChildren = true) {
            foreach (ParticleSystem ps in Family(withChildren)) ps._playing = true;
        }

        public void Stop(bool withChildren = true) {
            foreach (ParticleSystem ps in Family(withChildren)) ps._playing = false;
        }

        public void Clear(bool withChildren = true) {
            foreach (ParticleSystem ps in Family(withChildren)) ps._particleCount = 0;
        }

        public void Emit(int count) { _particleCount += count; }

        ParticleSystem[] Family(bool withChildren) {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public struct MainModule {
            readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }

            public float duration { get => _ps._duration; set => _ps._duration = value; }
            public float simulationSpeed { get => _ps._simulationSpeed; set => _ps._simulationSpeed = value; }
            public MinMaxGradient startColor { get => _ps._startColor; set => _ps._startColor = value; }
        }

        public struct EmissionModule {
            readonly ParticleSystem _ps;
            internal EmissionModule(ParticleSystem ps) { _ps = ps; }

            public bool enabled { get => _ps._emissionEnabled; set => _ps._emissionEnabled = value; }
            public float rateOverTimeMultiplier { get => _ps._rateOverTime.constant; set => _ps._rateOverTime.constant = value; }
            public MinMaxCurve rateOverDistance { get => _ps._rateOverDistance; set => _ps._rateOverDistance = value; }
        }

        public struct MinMaxCurve {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
