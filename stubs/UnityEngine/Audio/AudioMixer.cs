// Stand-in for UnityEngine.Audio.AudioMixer (Unity engine): keeps its exposed parameter values and the snapshot last transitioned to.
using System.Collections.Generic;

namespace UnityEngine.Audio {
    public class AudioMixer : Object {
        readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        internal AudioMixerSnapshot activeSnapshot;

        public bool SetFloat(string name, float value) {
            _values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) {
            return _values.TryGetValue(name, out value);
        }
    }
}
