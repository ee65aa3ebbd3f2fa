/*
 * Drives the local player's audio. Init creates every sound's source under a child object. Each
 * frame, Update fades a cave reverb send, water and ground skim loops, a dive wind loop, and one
 * ambience track per AudioZone toward targets taken from BirdMovement state. One-shot methods let
 * gameplay code trigger effects, and Tweet rate-limits itself with a coroutine. Remote copies in a
 * connected session only get a tweet source and skip Update, and only the local copy becomes the
 * static Instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;
using Photon.Pun;

/// <summary>
/// Player audio with a global Singleton to control it.
/// Adds regional support for the purpose of music transitions.
/// Also adds all the specific SFX the player needs.
/// </summary>
public class BirdAudio : MonoBehaviourPun {

  [System.Serializable]
  public class AudioZone {
    /// <summary>
    /// Same order as BiomeTriggers.Biome plus a trailing none, so the two enums can be compared by
    /// their integer values.
    /// </summary>
    public enum Biome {
      cave,
      river,
      beach,
      bay,
      snow,
      mountains,
      ocean,
      none
    }

    public string Name;
    public Biome _BiomeType;
    public bool positional;
    public SFXContainer Sound;
    /// <summary>
    /// Height band, with x as minimum and y as maximum, inside which a positional zone plays at
    /// full volume.
    /// </summary>
    public Vector2 MinMaxHeight;
    public float FadeDistance = 10;

    public float DebugVol;
  }

  [Header("Components")]
  public Rigidbody rb;
  public BirdMovement bird;
  public AudioMixer MasterMixer;
  public AudioMixerSnapshot genericSnap;
  public AudioMixerSnapshot waterSnap;

  [Header("Core")]
  public float maxSpeed;
  private float volumeModifier;
  public SFXContainer WaterSkim;
  public SFXContainer GroundSkim;
  public SFXContainer BoostSound;
  public SFXContainer Dive;
  public SFXContainer FruitSound;
  public SFXContainer RuneSound;
  public SFXContainer TeleporterSound;
  public SFXContainer WaterDiveSound;
  public SFXContainer WaterDiveLoop;
  public SFXContainer PoopSound;
  public SFXContainer EatFishSound;

  [Header("Regional Audio")]
  public AudioZone[] AudioZones;

  [Header("Movement")]
  public AudioMixerGroup CollisionMixer;

  private bool tweetLocked;
  public static BirdAudio Instance = null;
  private float minSend;
  /// <summary>
  /// Static, so the cave fade progress is shared by every BirdAudio instance.
  /// </summary>
  private static float fadeTwo = 0;
  private float maxSend = 80;

  [HideInInspector]
  public GameObject sourceRoot;

  public SFXContainer TweetSound;
  public SFXContainer SpinSound;

  public void Init() {
    sourceRoot = new GameObject("Source Root");
    sourceRoot.transform.parent = transform;
    // Remote players in a connected session get only a tweet source. They never take Instance, and
    // Update returns early for them.
    if(!photonView.IsMine && PhotonNetwork.IsConnected) {
      TweetSound.Generate(sourceRoot);
      return;
    }

    Instance = this;

    WaterSkim.Generate(sourceRoot);
    GroundSkim.Generate(sourceRoot);
    // The local player's own tweet plays non-spatialised, set before Generate builds its source.
    TweetSound.spatialise = false;
    TweetSound.Generate(sourceRoot);
    SpinSound.Generate(sourceRoot);
    Dive.Generate(sourceRoot);
    BoostSound.Generate(sourceRoot);
    FruitSound.Generate(sourceRoot);
    RuneSound.Generate(sourceRoot);
    WaterDiveLoop.Generate(sourceRoot);
    WaterDiveSound.Generate(sourceRoot);
    TeleporterSound.Generate(sourceRoot);
    PoopSound.Generate(sourceRoot);
    EatFishSound.Generate(sourceRoot);
    foreach(AudioZone zone in AudioZones) {
      zone.Sound.Generate(sourceRoot);
    }
  }

  /// <summary>
  /// Adds a new source on sourceRoot on every call and starts it at once, routed to CollisionMixer.
  /// sourceRoot exists only after Init.
  /// </summary>
  public AudioSource InitCollisionSource(AudioClip clip = null, bool loop = false, float vol = 1) {
    AudioSource src = sourceRoot.AddComponent<AudioSource>();
    src.outputAudioMixerGroup = CollisionMixer;
    if(clip != null) {
      src.clip = clip;
    }
    src.loop = loop;
    src.volume = vol;
    src.Play();
    return src;
  }

  void Update () {
    if(!photonView.IsMine && PhotonNetwork.IsConnected) {
      return;
    }
    float level = 0;
    // Ramps at 0.5 per second while in a cave, so full send takes two seconds. Leaving snaps it
    // back to 0.
    fadeTwo = BirdMovement.Instance.OnCave ? Mathf.Clamp01(fadeTwo + Time.deltaTime * 0.5f) : 0;
    if (BirdMovement.Instance.OnCave)
    {
        // minSend starts at 0, so level runs from -80 up to 0. For example, fadeTwo 0.5 gives 40 -
        // 80 = -40.
        level = Mathf.Lerp(minSend, maxSend, fadeTwo) - 80f;    
    } else {
        level = -80f;
    }
    
    MasterMixer.SetFloat("sendLvl", level);

    // Skim loudness follows waterRate scaled by 0.05 and the container's base volume. Ground skim
    // plays only over a non-water surface.
    float waterVol = bird.overWater ? bird.waterRate * 0.05f * WaterSkim.volume : 0;
    float groundVol =
      (bird.OverSurface && !bird.overWater)
      ? bird.waterRate * 0.05f * GroundSkim.volume : 0;

    if(bird._TrickState == BirdMovement.Tricks.Perch) {
      waterVol = 0;
      groundVol = 0;
    }

    // Moves about 5x deltaTime of the remaining gap each frame, giving a quick exponential fade
    // rather than a jump.
    WaterSkim.source.volume = Mathf.Lerp(WaterSkim.source.volume, waterVol, Time.deltaTime * 5f);
    GroundSkim.source.volume = Mathf.Lerp(GroundSkim.source.volume, groundVol, Time.deltaTime * 5f);

    float vert = bird.GetVerticalSpeed();
    float diveSpeed = 0f;
    if(vert < 0) {
      // Only falling counts. A vertical speed of -100 gives 0.5, and anything at -200 or below
      // clamps to 1.
      diveSpeed = Mathf.Clamp01(-vert / 200f);
    }
    Dive.SetVol(Mathf.Lerp(Dive.source.volume, diveSpeed, Time.deltaTime));

    float alt = transform.position.y;
    if(bird.overWater) {
      // Over water the altitude is treated as 10 for the zone height test.
      alt = 10;
    }
    for(int i = 0; i < AudioZones.Length; i++) {
      // Negative inside the band and positive beyond it. With band (0,50), altitude 60 gives 10
      // and altitude 20 gives -20.
      float distToBiomeCenter = Mathf.Max(
          AudioZones[i].MinMaxHeight.x - alt,
          alt - AudioZones[i].MinMaxHeight.y
          );
      float targetVol = 0;
      if(AudioZones[i]._BiomeType == AudioZone.Biome.none) {
        // The eighth zone (index 7) of type none is the fallback ambience. It plays only when the
        // bird is in no biome at all, while other none zones always target full volume.
        if(i == 7) {
          targetVol = 1;
          for(int j = 0; j < bird.Zones.Length; j++) {
            if(bird.Zones[j].InBiome) {
              targetVol = 0;
            }
          }
        } else {
          targetVol = 1;
        }
      } else {
        for(int j = 0; j < bird.Zones.Length; j++){
          // Matches by enum ordinal across the two separate Biome enums.
          if((int)bird.Zones[j]._BiomeType == (int)AudioZones[i]._BiomeType) {
            targetVol = bird.Zones[j].InBiome ? 1 : 0;
          }
        }
      }
      if(AudioZones[i].positional) {
        // Fades out over FadeDistance past the band. With FadeDistance 10, being 5 beyond gives
        // 0.5 and being 10 beyond gives 0. Inside the band the value clamps to 1.
        targetVol *= Mathf.Clamp01(1 - (distToBiomeCenter / AudioZones[i].FadeDistance));
      }
      AudioZones[i].DebugVol = targetVol;
      // The deltaTime / 3 rate makes ambience crossfades slow, taking several seconds.
      AudioZones[i].Sound.source.volume = Mathf.Lerp(
          AudioZones[i].Sound.source.volume, targetVol * AudioZones[i].Sound.volume, Time.deltaTime / 3f);
    }
  }

  public void Collision(SFXContainer clip, Collision colis)
  {
    if (photonView.IsMine) {
      if(!clip.source.isPlaying) {
        // Impact strength is the contact-normal component of relative velocity over max speed. For
        // example, 15 against MaxSpeed 30 gives 0.5. A clip already playing is not restarted.
        float colPower = Mathf.Clamp01(Vector3.Dot(colis.contacts[0].normal, colis.relativeVelocity) / bird.Attributes.MaxSpeed);
        clip.SetVol(colPower);
        clip.Play();
      }
    }
  }

  /// <summary>
  /// Only play a tweet if its past the last one's play time
  /// this avoids system overload, and bad sound.
  /// </summary>
  public bool Tweet() {
    // Returns false while locked, so callers can tell whether a tweet actually played.
    if(!tweetLocked) {
      TweetSound.Play();
      // The lock lasts exactly the current clip's length.
      StartCoroutine(TweetDelay(TweetSound.source.clip.length));
      return true;
    }
    return false;
  }

  System.Collections.IEnumerator TweetDelay(float delay) {
    // The visual tweet effect fires together with the sound, inside the coroutine.
    bird.TweetFX.Play();
    tweetLocked = true;
    yield return new WaitForSeconds(delay);
    tweetLocked = false;
  }

  public void WaterDive(bool start) {
    // The splash one-shot plays both on entering and on leaving water.
    WaterDiveSound.Play();
    if(start) {
      WaterDiveLoop.SetVol(1);
      // Switches the mixer to the underwater snapshot over 0.25 seconds, and back to the generic
      // one on exit.
      waterSnap.TransitionTo(0.25f);
    } else {
      WaterDiveLoop.SetVol(0);
      genericSnap.TransitionTo(0.25f);
    }
  }

  public void Spin() {
    SpinSound.Play();
  }

  public void Boost() {
    BoostSound.Play();
  }

  public void FruitPickup() {
    FruitSound.Play();
  }

  public void Rune() {
    RuneSound.Play();
  }

  public void Teleporter() {
    TeleporterSound.Play();
  }

  public void Poop() {
    PoopSound.Play();
  }

  public void EatFood() {
    EatFishSound.Play();
  }
}
