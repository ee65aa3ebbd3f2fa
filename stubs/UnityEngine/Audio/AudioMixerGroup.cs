// Stand-in for UnityEngine.Audio.AudioMixerGroup (Unity engine): a named output of a mixer.
namespace UnityEngine.Audio {
    public class AudioMixerGroup : Object {
        public AudioMixer audioMixer { get; set; }
    }
}
