/*
 * Wraps a set of clips in an AudioSource that it adds to a target object, plays a random clip with
 * slight pitch variance, and tracks each generated container in a static list so ChangeSFXVol can
 * rescale them all. Generate must run before Play or SetVol, since both use the source it creates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Holds sounds with volume variance and all? the proper audio settings that we want.
/// </summary>

[System.Serializable]
public class SFXContainer
{
    public AudioClip[] clips;
	
    [HideInInspector] public int loopID;

    public bool spatialise;
    public AudioMixerGroup group;
    [HideInInspector]
    public AudioSource source;
    public bool loop;
    [Range(0f, 1f)]
    public float volume = 1f;

    private float _initVolume = 1f;

    private float minPitch = 0.95f;
    private float maxPitch = 1.05f;

    public void Generate(GameObject target)
    {
        source = target.AddComponent<AudioSource>();
        source.outputAudioMixerGroup = group;
        source.playOnAwake = false;
        if (spatialise)
        {
            source.spatialBlend = 1f;
            source.dopplerLevel = 0f;
            source.minDistance = 750f;
            source.maxDistance = 5000f;
        }   
        // The source starts silent. A looping container starts its first clip at zero volume, so
        // it is heard only once SetVol or Play raises the volume.
        source.volume = 0;
        if(loop)
        {
            if (clips.Length > 0)
            {
                source.clip = clips[0];
            }

            source.loop = true;
            source.Play();
        }

        _initVolume = volume;
        // Entries whose source has been destroyed compare equal to null through Unity's equality
        // check and are pruned before this container is added.
        _allSfx.RemoveAll(sfx => sfx.source == null);
        _allSfx.Add(this);
    }

    public void Play()
    {
        if (clips.Length > 0)
        {
            // The integer Random.Range excludes its upper bound, so every clip index can be
            // picked; the pitch range of 0.95 to 1.05 applies only to one-shot sounds.
            source.clip = clips[Random.Range(0, clips.Length)];
            if(!loop)
                source.pitch = Random.Range(minPitch, maxPitch);
            source.volume = volume;

            if (GraphicsOptions.Instance != null)
            {
                source.volume = volume * GraphicsOptions.Instance.globalValues.SFXVolume;
            }
            source.Play();
        }
    }

    public void SetVol(float vol)
    {
        source.volume = vol * volume;
    }

    private static List<SFXContainer> _allSfx = new List<SFXContainer>();

    public static void ChangeSFXVol(float vol)
    {
        _allSfx.RemoveAll(sfx => sfx.source == null);
        foreach (var sfx in _allSfx)
        {
            // Scales from the volume captured in Generate, so repeated calls do not compound: an
            // initial 0.8 with vol 0.5 gives 0.4 every time.
            sfx.volume = sfx._initVolume * vol;
            sfx.source.volume = sfx.volume;
        }
    }
}
