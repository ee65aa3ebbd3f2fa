/*
 * Plays wing-flap sounds when an animation event fires, through one spatial AudioSource that Awake
 * adds and configures. PlaySound is the animation event receiver. It stays silent while the bird
 * is tucked into a dive or flapping slowly. Otherwise it sets the volume from the animator's
 * FlapSpeed and plays a random clip at a random pitch.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using Random = UnityEngine.Random;

/// <summary>
/// Utility for playing sounds for an animated component. Calls Play method on a sound.
/// Which sound is played depends on AnimationEvent StringParameter.
/// Volume depends on the animator's FlapSpeed parameter.
/// </summary>
public class AnimSound : MonoBehaviour {
    public BirdMovement bird;
    private Animator anim;
    public AudioMixerGroup mixer;
    public float FlapInput;

    /// <summary>
    /// One sound's clip pool, base volume and pitch range. Source is filled in at runtime by Awake
    /// rather than in the inspector.
    /// </summary>
    [Serializable]
    public class SoundEffect
    {
        public AudioClip[] Clips;
        public float Volume = 1;
        public float MinPitch = .96f;
        public float MaxPitch = 1.04f;
        [HideInInspector]
        public AudioSource Source;

        public void Play()
        {
            // Integer Random.Range excludes its upper bound, so every clip index can be picked.
            // Clips must hold at least one clip.
            Source.clip = Clips[Random.Range(0, Clips.Length)];
            Source.pitch = Random.Range(MinPitch, MaxPitch);
            Source.Play();
        }
    }

    public SoundEffect FlapSoundEffect;

    protected void Awake()
    {
        anim = GetComponent<Animator>();
        // Adds a fully 3D, non-looping source routed to the given mixer group. It is audible out
        // to 50 units and uses a custom rolloff curve.
        FlapSoundEffect.Source = gameObject.AddComponent<AudioSource>();
        FlapSoundEffect.Source.spatialBlend = 1;
        FlapSoundEffect.Source.maxDistance = 50;
        FlapSoundEffect.Source.minDistance = 5;
        FlapSoundEffect.Source.rolloffMode = AudioRolloffMode.Custom;
        FlapSoundEffect.Source.outputAudioMixerGroup = mixer;
        FlapSoundEffect.Source.loop = false;
        FlapSoundEffect.Source.playOnAwake = false;
    }

    protected void PlaySound(AnimationEvent ev)
    {
        // A tuck above 0.25 means the bird is diving, and flaps are muted entirely.
        if (bird._diveTuck > 0.25f) {
            return;
        }
        float flapper = anim.GetFloat("FlapSpeed");
        // FlapSpeed in (0, 0.35] is skipped; zero and negative values still play. For example, 0.2
        // returns here, while 0.5 plays at 0.5 times Volume.
        if (flapper > 0 && flapper <= 0.35f) {
            return;
        }
        if (ev.stringParameter == "Flap") {
            // Mathf.Abs lets a negative FlapSpeed drive volume too; -0.6 gives 0.6 times Volume.
            FlapSoundEffect.Source.volume = Mathf.Abs(flapper) * FlapSoundEffect.Volume;
            FlapSoundEffect.Play();
            return;
        }
        Debug.LogWarning("Unknown sound " + ev.stringParameter);
    }
}
