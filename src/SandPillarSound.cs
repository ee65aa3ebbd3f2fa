/*
 * Registers the object with the distance culler, waits each frame until MusicController is ready,
 * then adds a looping 3D sand sound with a minimum distance of 10 and a maximum distance of 50.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

public class SandPillarSound : MonoBehaviour
{
    public AudioClip sandLoopClip;

    private AudioSource loopSource;
    public AudioMixerGroup mixerGroup;

    private IEnumerator Start()
    {
        DistanceCullManager.Instance.RegisterAudioSource(transform);

        while (!MusicController.Ready) {
            yield return null;
        }

        loopSource = gameObject.AddComponent<AudioSource>();
        loopSource.outputAudioMixerGroup = mixerGroup;
        loopSource.dopplerLevel = 0.5f;
        loopSource.spatialBlend = 1f;
        loopSource.minDistance = 10;
        loopSource.maxDistance = 50;
        loopSource.clip = sandLoopClip;
        // A random start offset keeps nearby pillars from looping in sync.
        loopSource.time = Random.Range(0f, 4f);
        loopSource.loop = true;
        loopSource.volume = 1f;
        loopSource.Play();
    }
}
