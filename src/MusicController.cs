/*
 * Central singleton that mixes three ambience loops and hands music over between runes.
 * UpdateDayNightVol sets ambience volumes from day and night weights, or eases them toward silence
 * while musicPlaying is true. A rune sets musicPlaying, calls StopOldSongs to reset the previous
 * rune and fade its source out over two seconds, then calls PlayNewSong. CheckForSongPlaying
 * clears the flag once the current source stops, so the ambience can return.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MusicController : MonoBehaviour
{
	AudioSource currentSource;

	public bool musicPlaying;

	public float onCave;

	[HideInInspector] public List<MusicTrigger> Runes = new List<MusicTrigger>();

	[Header("Day/Night Ambience")]
	public SFXContainer NightAmbience;
	public SFXContainer DayAmbience;
	public SFXContainer CaveAmbience;

	public GlobalValues soundSettings;

	public static bool Ready = false;

	public static MusicController Instance { get; set; }


	void Awake()
	{
		// Set before any rune's Start, which waits a second before reading Instance.
		MusicController.Instance = this;

		NightAmbience.Generate(this.gameObject);
		DayAmbience.Generate(this.gameObject);
		CaveAmbience.Generate(this.gameObject);
	}

	#region Ambience

	public void UpdateDayNightVol(float day, float night)
	{
		// onCave is 1 or 0 and gates the cave loop. Example: night 0.5 with NightAmbience.volume
		// 0.8 gives cave 0.4 and night 0 in a cave.
		onCave = BirdMovement.Instance.OnCave ? 1 : 0;

		if (!musicPlaying)
		{
			NightAmbience.source.volume = BirdMovement.Instance.OnCave ? 0 : night * NightAmbience.volume;
			CaveAmbience.source.volume = night * NightAmbience.volume * onCave;
			DayAmbience.source.volume = day * DayAmbience.volume;
		}

		else
		{
			// Each frame closes 5·deltaTime of the remaining gap, about 8% at 60 fps, which gives
			// an exponential fade.
			NightAmbience.source.volume = Mathf.Lerp(NightAmbience.source.volume, 0, Time.deltaTime * 5);
			DayAmbience.source.volume = Mathf.Lerp(DayAmbience.source.volume, 0, Time.deltaTime * 5);
			CaveAmbience.source.volume = Mathf.Lerp(CaveAmbience.source.volume, 0, Time.deltaTime * 5);
		}
	}

	#endregion


	#region Song Changing


	public void CheckForSongPlaying()
	{
		if (currentSource != null)
		{
			if (!currentSource.isPlaying)
			{
				musicPlaying = false;
			}
		}
	}

	public void StopOldSongs()
	{
		if (currentSource != null)
		{
			// Resets the rune that owns the old source before its fade starts.
			currentSource.GetComponent<MusicTrigger>().EndDelay();
			StartCoroutine(FadeOutMusicCo(currentSource));
		}
	}

	IEnumerator FadeOutMusicCo(AudioSource source)
	{
		float dur = 2f;
		float timeLeft = dur;
		float startVolume = source.volume;

		while (timeLeft > 0)
		{
			timeLeft -= Time.deltaTime;
			// Linear ramp. With a start volume of 1, the volume is 0.75 after 0.5 s.
			source.volume = startVolume * timeLeft / dur;
			yield return null;
		}

		source.Stop();
	}

	public void PlayNewSong(AudioSource newSource)
	{
		currentSource = newSource;
		// A fade-out may have lowered this source on an earlier play.
		currentSource.volume = 1;
		currentSource.Play();
	}

	#endregion
}
