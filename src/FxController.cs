using UnityEngine;
using System.Collections;

/// <summary>
/// Plays an animated object's sounds on its own AudioSource.
/// </summary>
public class FxController : MonoBehaviour {
    private AudioSource source;

    public void Init () {
        source = GetComponent<AudioSource> ();
        if (source == null) {
            source = gameObject.AddComponent<AudioSource> ();
        }
        source.playOnAwake = false;
    }

    /// <summary>
    /// Plays one of the clips, picked at random, after delay seconds.
    /// </summary>
    public void playSound (ClipAudio clipAudio, bool loop, float delay) {
        StopCoroutine ("WaitAndPlay");
        source.clip = clipAudio.audioClips [ Random.Range (0, clipAudio.audioClips.Length) ];
        source.loop = loop;
        StartCoroutine ("WaitAndPlay", delay);
    }

    private IEnumerator WaitAndPlay (float delay) {
        yield return new WaitForSeconds (delay);
        source.Play ();
    }
}
