using UnityEngine;

/// <summary>
/// The level's music, on the AudioSource beside it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicController : MonoBehaviour {
    private static MusicController instance = null;

    void Awake () {
        instance = this;
    }

    /// <summary>
    /// The live instance; a destroyed one compares equal to null, so a level without music gives null.
    /// </summary>
    public static MusicController GetInstance () {
        return instance;
    }

    public void playStageMusic () {
        if (!audio.isPlaying) {
            audio.loop = true;
            audio.Play ();
        }
    }
}
