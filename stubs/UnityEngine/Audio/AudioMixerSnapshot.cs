// Stand-in for UnityEngine.Audio.AudioMixerSnapshot (Unity engine): TransitionTo makes it its mixer's active snapshot at once.
namespace UnityEngine.Audio {
    public class AudioMixerSnapshot : Object {
        public AudioMixer audioMixer { get; set; }

        /// <summary>
        /// Ignores timeToReach, unlike Unity, which blends into the snapshot over that time.
        /// </summary>
        public void TransitionTo(float timeToReach) {
            if (audioMixer != null) audioMixer.activeSnapshot = this;
        }
    }
}
