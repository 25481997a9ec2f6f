/*
 * Serializable settings for one animation clip, read by AnimManager: type puts the clip in the
 * start, stand or touch list, a length of zero is filled from the clip, and maxAnimLoop limits
 * stand repeats. ClipAudio pairs an id with sound clips.
 */
using UnityEngine;
using System;

[Serializable]
public class AnimClipInformation {
        public AnimType type;
        public AnimationClip clip;
        public float length;
        public WrapMode wrapMode;
        public float delay;
        public int maxAnimLoop = 1;
        public float soundDelay;
        public ClipAudio clips;
        public ParticleSystem particleSystemToEmitOnce;
        public TouchType touchType = TouchType.NONE;
        public bool canBeInterupted = true;
        public bool hideBeforePlay = true;
    }
    
    [Serializable]
    public class ClipAudio {
        public string id;
        public AudioClip [] audioClips;

        public override string ToString ()
        {
            return "ClipAudio [" + this.id + "] " + this.audioClips.Length;
        }
    }
