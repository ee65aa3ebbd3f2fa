/*
 * A rune that plays its own song when the locally owned bird, on layer 9, enters its trigger.
 * Start waits one second, spawns the glow and trigger effects, registers with
 * MusicController.Runes and adds a 2D AudioSource. DisableAndPlay runs the sequence: lock the
 * rune, stop the old song, light up, play after 2.2 s, reset five seconds before the clip ends,
 * then ask the controller whether music still plays. EndDelay restores the idle look and unlocks
 * the rune.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Photon.Pun;

public class MusicTrigger : MonoBehaviour
{

	public static int UnlockedCount = 0;


	public AudioSource musicSource { get; set; }
	public AudioClip musicClip;

	public GameObject TriggerFX;
	ParticleSystem triggerEffect;

	public GameObject GlowEffect;
	ParticleSystem[] _ActiveParticles;
	public Renderer _ActiveGlow;
	public Color GlowColor;

	public Animator ruinAnimator;

	public AudioMixerGroup musicMixer;
	public Spinner _ring;

	MaterialPropertyBlock props;
	public Color blend;

	/// <summary>
	/// Stays false while this rune's sequence is active, blocking re-entry until EndDelay.
	/// </summary>
	bool CanTrigger = true;

	AudioSource SetupSource()
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = musicClip;
		source.outputAudioMixerGroup = musicMixer;
		source.playOnAwake = false;
		// Fully 2D, so the song's loudness does not depend on the bird's distance.
		source.spatialBlend = 0;
		source.dopplerLevel = 0;
		return source;
	}

	protected IEnumerator Start()
	{
		yield return new WaitForSeconds(1);

		GameObject lGlowEffect = Instantiate(GlowEffect, transform.position, Quaternion.identity, this.transform);

        triggerEffect = Instantiate(TriggerFX, transform.position, Quaternion.identity, transform).GetComponent<ParticleSystem>();

		_ActiveParticles = lGlowEffect.GetComponentsInChildren<ParticleSystem>();

		ruinAnimator.enabled = false;

		MusicController.Instance.Runes.Add(this);
		musicSource = SetupSource();
		_ring.enabled = false;

		props = new MaterialPropertyBlock();
	}

	public void OnTriggerEnter(Collider other)
	{
        // Only the bird owned by this client triggers runes here.
        if (!BirdController.Instance.photonView.IsMine) return;

        if (!CanTrigger) return;

        if(other.gameObject.layer != 9) return;

        StartCoroutine(DisableAndPlay(other.transform));
	}

    public void EndDelay(bool local = false)
    {
        // The timed reset passes local true and is skipped if StopOldSongs already reset this
        // rune.
        if (CanTrigger && local) return;

        // Takes the effect back from the bird it was attached to.
        triggerEffect.transform.parent = transform;

        CanTrigger = true;

        _ring.enabled = false;

        foreach (ParticleSystem part in _ActiveParticles)
        {
            part.Play();
        }

        // Black emission switches the glow off.
        blend = Color.black;
        props.SetColor("_EmissiveColor", blend);
        _ActiveGlow.SetPropertyBlock(props);

        ruinAnimator.SetBool("playing", false);
        ruinAnimator.enabled = false;
    }

	IEnumerator DisableAndPlay(Transform bird)
	{
		CanTrigger = false;
		MusicController.Instance.musicPlaying = true;

		BirdAudio.Instance.Rune();
		MusicController.Instance.StopOldSongs();

		// The effect follows the bird's root object, centred on it.
		triggerEffect.transform.parent = bird.root;
		triggerEffect.transform.localPosition = Vector3.zero;

		triggerEffect.Play();

		foreach (ParticleSystem part in _ActiveParticles)
		{
			part.Stop();
		}

		blend = GlowColor;
		props.SetColor("_EmissiveColor", blend);
		_ActiveGlow.SetPropertyBlock(props);

		ruinAnimator.enabled = true;
		ruinAnimator.SetBool("playing", true);


		_ring.enabled = true;

		yield return new WaitForSeconds(2.2f);

		MusicController.Instance.PlayNewSong(musicSource);

		// Example: a 60 s clip resets the rune 55 s after playback starts.
		yield return new WaitForSeconds(musicClip.length - 5f);

        EndDelay(true);

        // Integer Random.Range excludes its maximum, so the wait is 5 to 14 s.
        yield return new WaitForSeconds(5 + UnityEngine.Random.Range(0, 10));

		MusicController.Instance.CheckForSongPlaying();
	}
}
