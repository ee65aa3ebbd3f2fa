/*
 * A fire effect lit by any trigger entry plays particles, a random ignition clip and a looping
 * fire sound, and sets light and coal emission to full. Update fades light intensity, light colour
 * and coal emission to black over one particle duration. FadeOutSound lets the loop play for 14
 * real-time seconds, then fades it over about 2 seconds. Awake creates both AudioSources and keeps
 * the Inspector light intensity as the peak brightness.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class WiskFX : MonoBehaviour
{
    public AudioClip[] fireIgnitionClip;
    private AudioSource source;

    public AudioMixerGroup mixerGroup;

    public AudioClip fireLoopClip;
    private AudioSource loopSource;

    public ParticleSystem par;
    public MeshRenderer Coals;
    private MaterialPropertyBlock props;

    public Color light;
    public Light l;

    private float loopVolume = 1;
    private Coroutine fadeOut;


    public float currentTime;
    private float baseBrightness;

    private void Awake()
    {
        // The Inspector intensity becomes the peak that Update fades from, and the light starts
        // dark.
        baseBrightness = l.intensity;
        l.intensity = 0f;

        props = new MaterialPropertyBlock();
        // This black isn't pushed to Coals until a block is set on ignition or in Update.
        props.SetColor("_EmissiveColor", Color.black);

        source = gameObject.AddComponent<AudioSource>();
        source.outputAudioMixerGroup = mixerGroup;
        source.dopplerLevel = 0;
        source.volume = 1;
        source.spatialBlend = 1;
        source.minDistance = 10;
        source.maxDistance = 250;

        loopSource = gameObject.AddComponent<AudioSource>();
        loopSource.volume = loopVolume;
        loopSource.outputAudioMixerGroup = mixerGroup;
        loopSource.dopplerLevel = 0;
        loopSource.spatialBlend = 1;
        loopSource.minDistance = 20;
        loopSource.maxDistance = 400f;
    }

    private void Start()
    {
        DistanceCullManager.Instance.RegisterAudioSource(transform);
    }

    private void OnTriggerEnter()
    {
        // Re-ignition is ignored while currentTime is above 0.75. Below that, a new hit resets the
        // fire to full.
        if (currentTime > 0.75f)
        {
            return;
        }

        par.Play();
        currentTime = 1f;
        l.intensity = 1f;

        props.SetColor("_EmissiveColor", light);
        Coals.SetPropertyBlock(props);

        source.clip = fireIgnitionClip[Random.Range(0, fireIgnitionClip.Length)];
        source.Play();

        loopVolume = 1;
        loopSource.clip = fireLoopClip;
        loopSource.loop = true;
        loopSource.volume = loopVolume;
        loopSource.Play();

        // Restarting the fade coroutine gives every ignition its own full 14-second loop before
        // fading.
        if (fadeOut != null) StopCoroutine(fadeOut);
        fadeOut = StartCoroutine(FadeOutSound());
    }

    private void Update()
    {
        if (currentTime <= 0)
        {
            return;
        }

        // currentTime runs from 1 to 0 over par.duration seconds. With a duration of 4, 0.5 s in
        // gives 0.875, so the light is at 87.5% of baseBrightness.
        currentTime -= Time.deltaTime / par.duration;

        var c = Color.Lerp(light, Color.black, 1f - currentTime);
        // This works out to currentTime × baseBrightness.
        l.intensity = baseBrightness - ((1f - (currentTime)) * baseBrightness);
        l.color = c;

        props.SetColor("_EmissiveColor", c);
        Coals.SetPropertyBlock(props);
    }

    IEnumerator FadeOutSound()
    {
        // Real-time wait, so the delay ignores Time.timeScale.
        yield return new WaitForSecondsRealtime(14f);

        float SecondsToFade = 2;
        float startVol = loopVolume;
        var rate = 1f / SecondsToFade;

        // x rises by deltaTime/2 each frame, so the fade spans about 2 seconds of scaled time.
        for (float x = 0f; x <= 1f; x += Time.deltaTime * rate)
        {
            loopVolume = Mathf.Lerp(startVol, 0f, x);
            loopSource.volume = loopVolume;
            yield return null;
        }

        loopSource.Stop();
        print("loop source stopped");

        StopCoroutine(FadeOutSound());
    }
}
