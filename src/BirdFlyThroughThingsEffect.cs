/*
 * Counts, per configured tag, how many layer-10 trigger volumes the bird is inside, and drives a
 * screen tint overlay, looping audio, particle emission and camera shake from one shared fade
 * amount. Trigger callbacks feed EnterTag and ExitTag, which adjust the per-tag counters and play
 * a one-shot collision sound. Update reads those counters every frame to blend the tint and ramp
 * the fade. Init must run before any trigger or Update, since it creates the audio sources, caches
 * particle modules and allocates the counters. A coroutine separately lowers post-processing
 * saturation for the rewind effect.
 */
using System.Collections.Generic;
using UnityEngine;
using MEC;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;

public class BirdFlyThroughThingsEffect : MonoBehaviour
{
    public static BirdFlyThroughThingsEffect Instance;
    [System.Serializable]
    public class ThingsThatYouFlyThrough
    {
        public string TagName;
        [HideInInspector]
        public Color particleCacheColor;
        public ParticleSystem effect;
        /// <summary>
        /// Cached in Init only when UseParticle is true; otherwise these modules keep their default
        /// values.
        /// </summary>
        public ParticleSystem.EmissionModule emMod;
        public ParticleSystem.MainModule mainMod;
        public Color Color;
        public AudioClip[] CollisionNoise;
        [HideInInspector]
        public AudioSource source;
        public AudioClip CollisionLoop;
        [Tooltip("is this flythrough affected by DAy/Night?")]
        public bool DayNightAffected;
        public bool UseParticle = true;
        public float ScreenShakeSize = 5;
    }
    public ThingsThatYouFlyThrough[] FlyThroughs;
    /// <summary>
    /// Indexed like FlyThroughs; each slot is the number of currently overlapped volumes with that
    /// entry's tag.
    /// </summary>
    int[] _in;
    /// <summary>
    /// Fade level kept in 0..1; it scales the overlay alpha, loop volumes and screen shake
    /// together.
    /// </summary>
    public float _amt;
    int total;
    public ThingsThatYouFlyThrough _lastFlownThrough;
    public BirdMovement _birdMovement;
    public BirdAudio _Audio;
    public FollowCamera FollowCam;
    AudioSource _collisionSource;
    public AudioMixerGroup mixer;

    DayNightController _dayNightCont;
    bool _fullBlack;
    CoroutineHandle _rewindCo;

    PostProcessProfile _postProcessProfile;
    ColorGrading _colorGrading;
    float _saturationStart;

    float _lastScreenshakeSize = 5;

    public float eventVol = 1;


    public void Init()
    {
        BirdFlyThroughThingsEffect.Instance = this;
        // One shared one-shot source for impact clips, while each entry gets its own looping
        // source whose volume Update sets every frame.
        _collisionSource = _Audio.InitCollisionSource(null, false, 0);
        foreach (var f in FlyThroughs)
        {
            f.source = _Audio.InitCollisionSource(f.CollisionLoop, true, 0);
            if (f.UseParticle)
            {
                f.emMod = f.effect.emission;
                f.mainMod = f.effect.main;
                f.emMod.enabled = false;
                // The original start color is kept so Update can scale from it each frame instead
                // of compounding the darkening.
                f.particleCacheColor = f.mainMod.startColor.color;
            }
        }
        _in = new int[FlyThroughs.Length];

        _dayNightCont = DayNightController.Instance;

        _postProcessProfile = FindObjectOfType<PostProcessVolume>().profile;
        _colorGrading = _postProcessProfile.GetSetting<ColorGrading>();
        // The starting saturation is the reference the rewind coroutine subtracts from and returns
        // to.
        _saturationStart = _colorGrading.saturation.GetValue<float>();
    }

    public void Pause()
    {
        for (int i = 0; i < FlyThroughs.Length; i++)
        {
            // The current pause flag is read here, so this should be called after the flag
            // changes.
            if (MainMenu.Instance.Paused) FlyThroughs[i].source.Pause();
            else FlyThroughs[i].source.Play();
            if(FlyThroughs[i].UseParticle)
            {
                    if (MainMenu.Instance.Paused)
            {
                FlyThroughs[i].mainMod.simulationSpeed = 0;
                    }
                else
                {
                FlyThroughs[i].mainMod.simulationSpeed = 1;
                    }
            }
        }
    }


    protected void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer != 10 || col.tag == "Audio") return;
        // Perch volumes are filtered only on enter; an exit with no matching enter leaves the
        // counter clamped at zero.
        if (col.tag == "Perch") return;
        EnterTag(col.tag);
    }
    protected void OnTriggerExit(Collider col)
    {
        if (col.gameObject.layer != 10 || col.tag == "Audio") return;
        ExitTag(col.tag);
    }

    protected void Update()
    {
        if (FollowCamera.InVr) return;
        // EnterTag sets this to null when a tag matches no entry, so Update returns early from
        // then on.
        if (_lastFlownThrough == null) return;
        total = 0;
        float _perchMod = _birdMovement._TrickState == BirdMovement.Tricks.Perch ? 0 : 1;

        Image img = null;
        Color _targetColor = Color.white;

        var dayNightColor = DayNightController.GetDayNightColorTint();
        _targetColor = _lastFlownThrough.Color;
        _targetColor.a = 0;
        for (int i = 0; i < FlyThroughs.Length; i++)
        {
            total += _in[i];
            if (_in[i] > 0)
            {

                _targetColor += FlyThroughs[i].DayNightAffected ?
                    FlyThroughs[i].Color * dayNightColor :
                    FlyThroughs[i].Color;

                // Each active entry is averaged in, so with two active entries the earlier color
                // is halved twice and the later one weighs more; alpha is overwritten below.
                _targetColor *= 0.5f;
                if (FlyThroughs[i].UseParticle)
                {
                    // The brightness comes from the grayscale of the day/night tint, applied
                    // whether or not DayNightAffected is set.
                    var pColor = FlyThroughs[i].particleCacheColor * (dayNightColor.grayscale * 1.1f);
                    pColor.a = 1;
                    FlyThroughs[i].mainMod.startColor = pColor;
                }
            }
        }
        
        if (_fullBlack)
        {
            _targetColor = Color.black;
            total = 0;
        }

        // The fade moves at 3 per second normally, so a full fade takes about a third of a second;
        // from full black it falls at 0.3 per second, about 3.3 seconds.
        _amt += (total > 0 ? 1f : -1f) * Time.deltaTime * (_fullBlack ? 0.3f : 3);
        // Full black ends only once the fade undershoots zero, which is checked before clamping.
        if(_fullBlack && _amt < 0)
        {
            _amt = 0;
            _fullBlack = false;
        }

        _amt = Mathf.Clamp01(_amt);

        img = PickupsUI.Instance.FadeToColor;
        img.enabled = _amt > 0;
        _targetColor.a = (_fullBlack ? 1f : 0.65f) * _amt;
        img.color = _targetColor;


        for (int i = 0; i < FlyThroughs.Length; i++)
        {
            if (MainMenu.Instance != null && !MainMenu.Instance.Paused && !_fullBlack)
            {
                // Shake runs from 0.3 at rest to 1.0 at absolute max speed; for example, size 5,
                // fade 1 and half speed give 5 × 0.65 = 3.25. Perching zeroes it.
                FollowCam.ScreenShakeAmount = _perchMod * _amt * _lastScreenshakeSize * (0.3f + _birdMovement.velocityMag / _birdMovement.Attributes.AbsoluteMaxSpeed * 0.7f);
            }
            else FollowCam.ScreenShakeAmount = 0f;
            // Volume multiplies by the overlap count, so being inside two volumes of one tag
            // doubles the target volume.
            FlyThroughs[i].source.volume = MainMenu.Instance != null && MainMenu.Instance.Paused ?
                0 :
                _amt * _in[i] * _perchMod;
        }
    }

    [ContextMenu("Test Full Black")]
    public void GoFullBlack()
    {
        _fullBlack = true;
        _amt = 1f;
        ClearFlythrough();
    }

    public void ClearFlythrough()
    {
        for (int i = 0; i < _in.Length; i++)
        {
            _in[i] = 0;
        }
    }


    public void EnterTag(string tag)
    {
        // The first entry whose tag matches sets the shake size, but every entry with that tag
        // gets its counter raised.
        _lastFlownThrough = null;
        foreach (var f in FlyThroughs)
        {
            if (f.TagName == tag)
            {
                _lastFlownThrough = f;
                _lastScreenshakeSize = _lastFlownThrough.ScreenShakeSize;
                break;
            }
        }
        if (_lastFlownThrough != null)
        {
            for (int i = 0; i < FlyThroughs.Length; i++)
            {
                if (tag == FlyThroughs[i].TagName)
                    _in[i]++;
            }

            if(_lastFlownThrough.UseParticle)
                _lastFlownThrough.emMod.enabled = true;

            float s = Mathf.Clamp01(_birdMovement.GetAbsoluteNormSpeed());
            if (_lastFlownThrough.CollisionNoise.Length > 0)
            {
                _collisionSource.clip = _lastFlownThrough.CollisionNoise[Random.Range(0, _lastFlownThrough.CollisionNoise.Length)];
                _collisionSource.volume = s;
                // Pitch is randomized by ±0.2 and rises with speed; at half speed the centre is
                // 1.09.
                _collisionSource.pitch = 1 + Random.Range(-0.2f, 0.2f) + s * 0.18f;
                _collisionSource.Play();
            }
        }

    }
    public void ExitTag(string tag)
    {
        for (int i = 0; i < FlyThroughs.Length; i++)
        {
            if (tag == FlyThroughs[i].TagName)
            {
                _in[i] = Mathf.Max(_in[i] - 1, 0);
                if (_in[i] <= 0)
                {
                    if(FlyThroughs[i].UseParticle)
                        FlyThroughs[i].emMod.enabled = false;
                    // The overlay hides as soon as any tag's count reaches zero, even with other
                    // tags active; Update re-enables it next frame while the fade is above zero.
                    PickupsUI.Instance.FadeToColor.enabled = false;
                }
            }
        }
    }

    public void RewindEffect(bool activate)
    {
        // A running transition is killed first so two coroutines never write saturation at once.
        if (_rewindCo.IsValid) Timing.KillCoroutines(_rewindCo);
        _rewindCo = Timing.RunCoroutine(RewindEffectCo(activate));

    }

    private IEnumerator<float> RewindEffectCo(bool activate)
    {
        float t = 0;
        while(t < 1)
        {
            // Saturation moves by up to 80 over about 0.3 seconds, down when activating and back
            // up when deactivating.
            _colorGrading.saturation.Override(_saturationStart - (activate ? t : 1 - t) * 80 );
            yield return Timing.WaitForOneFrame;
            t += Time.deltaTime/0.3f;
        }
        // The loop can overshoot t = 1, so the exact end value is written once afterwards.
        _colorGrading.saturation.Override(_saturationStart - (activate ? 80 : 0));

        _rewindCo = CoroutineHandle.Null;
    }
}
