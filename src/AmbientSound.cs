using UnityEngine;
using System.Collections;

/// <summary>
/// Plays an ambient sound once the music controller is ready.
/// </summary>
public class AmbientSound : MonoBehaviour {
  public AudioSource Source;

  System.Collections.IEnumerator Start () {
    if(DistanceCullManager.Instance != null) {
      DistanceCullManager.Instance.RegisterAudioSource(transform);
    }
    // Waits one frame at a time until MusicController.Ready, so this sound never starts before the
    // music controller.
    while(!MusicController.Ready) {
      yield return null;
    }
    Source.Play();
  }
}
