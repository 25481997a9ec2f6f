/*
 * Drives an object's legacy Animation component through start, stand and touch clips. Awake sorts
 * the configured clips into one list per type. StartAnimCycle plays a forward or backward start
 * clip once, then enables touch and begins standing. Each clip goes through Play, which picks one
 * at random from a list, and PlayClip, which waits out its delay and duration. When a clip ends,
 * its flags clear and Update starts a new stand; setNewTouch can cut in with a touch clip of the
 * matching type.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(FxController))]
public class AnimManager : MonoBehaviour {
    public Animation animPool;
    public AnimClipInformation[] objectAnimations; 
    
    /// <summary>
    /// Bundles the flags with the clip because a coroutine started by name can take only one
    /// argument.
    /// </summary>
    public struct ChosenClip {
        public AnimClipInformation chosenClip;
        public bool isTouched;
        public bool isStanding;
        public ChosenClip(bool touched, bool stands, AnimClipInformation info) {
            this.isTouched = touched;
            this.isStanding = stands;
            this.chosenClip = info;
        }
    }
    private FxController fxController;
    private DataManager dataManager;

    /// <summary>
    /// Stays false until StartAnimCycle's start clip has finished. It gates touches and Update's
    /// stand loop, and it stops the start clip from playing again.
    /// </summary>
    private bool canBeTouched = false;
    private bool isStanding = false;
    private bool isTouched = false;
    /// <summary>
    /// Set before PlayClip's delay, so setNewTouch checks whether a clip that is still waiting may
    /// be interrupted.
    /// </summary>
    private AnimClipInformation currentChosenClip;

    private List<AnimClipInformation> startClips = new List<AnimClipInformation> ();
    private List<AnimClipInformation> startClipsBack = new List<AnimClipInformation> ();
    private List<AnimClipInformation> standClips = new List<AnimClipInformation> ();
    private List<AnimClipInformation> touchClips = new List<AnimClipInformation> ();

    void Awake () {
        this.dataManager = DataManager.GetInstance ();
        this.fxController = this.GetComponent<FxController> ();
        this.fxController.Init ();
        bool hasError = false;
        if (animPool == null) {
            Debug.LogError ("Object doesn't have Animation Component");
            hasError = true;
        }
        if (this.objectAnimations == null || (this.objectAnimations != null && objectAnimations.Length == 0)) {
            Debug.LogError ("No animation clips set for this object");
            hasError = true;
        }
        if (hasError) {
            return;
        }
        foreach (AnimClipInformation animClip in objectAnimations) {

            // The indexer gives the state named after the clip, or null when the Animation
            // component lacks it. A configured length of zero takes the state's clip length.
            if (animPool [ animClip.clip.name ] != null) {
                if (animClip.length == 0.0F) {
                    animClip.length = animPool [ animClip.clip.name ].clip.length;
                }
                animPool [ animClip.clip.name ].wrapMode = animClip.wrapMode;
                // A type other than these four goes into no list.
                if (animClip.type == AnimType.STAND) {
                    this.standClips.Add (animClip);
                }
                else if (animClip.type == AnimType.START_PAGE_ANIM_FWD) {
                    this.startClips.Add (animClip);
                }
                else if (animClip.type == AnimType.TOUCH) {
                    this.touchClips.Add (animClip);
                }
                else if (animClip.type == AnimType.START_PAGE_ANIM_BACK) {
                    this.startClipsBack.Add (animClip);
                }
            }
            else {
                Debug.LogError ("Couldn't find animation clip " + animClip.clip.name + " in Animation Component");
            }
        }
    }

    public IEnumerator StartAnimCycle () {
        // Play yields one frame and ends when the list it selects is empty.
        if (!this.canBeTouched && startClips != null && startClips.Count > 0) {
            if (this.dataManager.IsCurrentModeForward ()) {
                yield return StartCoroutine ("Play", AnimType.START_PAGE_ANIM_FWD);
            }
            else {
                yield return StartCoroutine ("Play", AnimType.START_PAGE_ANIM_BACK);
            }
        }
        // Set only after the start clip, so touches and Update's stand loop stay off while it
        // plays.
        this.canBeTouched = true;
        this.isStanding = true;

        yield return StartCoroutine ("Play", AnimType.STAND);
    }
    
    private IEnumerator Play (AnimType type) {
        bool _tempIsTouched = false;
        bool _tempIsStanding = false;
        List<AnimClipInformation> listToPick = new List<AnimClipInformation> ();
        // Each type selects its list and the flags that PlayClip applies once its delay is over.
        switch (type) {
        case AnimType.START_PAGE_ANIM_FWD:
            listToPick = this.startClips;            
            _tempIsTouched = false;
            _tempIsStanding = false;
            break;
        case AnimType.START_PAGE_ANIM_BACK:
            listToPick = this.startClipsBack;            
            _tempIsTouched = false;
            _tempIsStanding = false;
            break;
        case AnimType.STAND:
            listToPick = this.standClips;
            _tempIsStanding = true;
            _tempIsTouched = false;
            break;
        case AnimType.TOUCH:
            listToPick = this.touchClips;
            _tempIsTouched = true;
            _tempIsStanding = false;
            break;
        }
        if (listToPick == null || (listToPick != null && listToPick.Count == 0)) {
            yield return null;
            yield break;
        }
        // Random.Range with ints excludes the maximum, so with 3 clips the index is 0, 1 or 2.
        AnimClipInformation chosenClip = listToPick[UnityEngine.Random.Range(0, listToPick.Count)];
        if (chosenClip != null) {
            // Started by name so that setNewTouch can stop it with StopCoroutine.
            yield return StartCoroutine ("PlayClip", new ChosenClip (_tempIsTouched, _tempIsStanding, chosenClip));
        }
        else {
            yield return null;
        }
    }

    private IEnumerator PlayClip (ChosenClip chosenClip) {
        this.currentChosenClip = chosenClip.chosenClip;
        yield return new WaitForSeconds (chosenClip.chosenClip.delay);
        // Flags change only after the delay; during it, the isStanding value set by Update or
        // setNewTouch's isTouched keeps a second clip from starting.
        this.isTouched = chosenClip.isTouched;
        this.isStanding = chosenClip.isStanding;
        if (chosenClip.chosenClip.particleSystemToEmitOnce != null && !chosenClip.chosenClip.particleSystemToEmitOnce.isPlaying) {
            chosenClip.chosenClip.particleSystemToEmitOnce.Play ();
        }
        // Every running state is stopped before the 0.1-second cross-fade to the chosen clip.
        this.animPool.Stop ();
        // Sound plays only when the ClipAudio holds at least one clip, with soundDelay passed on
        // to FxController.
        if (chosenClip.chosenClip.clips.audioClips.Length > 0) {
            fxController.playSound (chosenClip.chosenClip.clips, false, chosenClip.chosenClip.soundDelay);
        }
        this.animPool.CrossFade (chosenClip.chosenClip.clip.name, 0.1f);
        int nbIdleCycles = 1;
        if (this.isStanding) {
            // A stand clip repeats a random 1 to maxAnimLoop times: with maxAnimLoop 3 and length
            // 2, the wait is 2, 4 or 6 seconds. Other clips wait one length.
            nbIdleCycles = UnityEngine.Random.Range (1, chosenClip.chosenClip.maxAnimLoop + 1);
        }
        yield return new WaitForSeconds (nbIdleCycles * chosenClip.chosenClip.length);
        // Clearing both flags lets Update begin the next stand clip.
        this.isTouched = false;
        this.isStanding = false;
    }

    /// <summary>
    /// A touch is honoured only once the cycle has started and the current clip can be interrupted.
    /// One touch clip of the given type is then picked at random.
    /// </summary>
    public void setNewTouch (TouchType touchType) {
        if (touchType == TouchType.NONE) {
            return;
        }
        if (this.canBeTouched) {
            if (this.currentChosenClip == null || (this.currentChosenClip != null && this.currentChosenClip.canBeInterupted)) {
                List<AnimClipInformation> infos = new List<AnimClipInformation> ();
                foreach (AnimClipInformation currentInfo in this.touchClips) {
                    if (touchType == currentInfo.touchType) {
                        infos.Add (currentInfo);
                    }
                }
                if (infos.Count > 0) {
                    // Only coroutines started by name can be stopped by name, and every start of
                    // Play and PlayClip here uses a string.
                    this.StopCoroutine ("Play");
                    this.StopCoroutine ("PlayClip");
                    // With isTouched true, Update starts no stand while the touch clip waits out
                    // its delay.
                    this.isTouched = true;
                    this.isStanding = false;
                    
                    StartCoroutine ("PlayClip", new ChosenClip (isTouched, isStanding, infos [UnityEngine.Random.Range (0, infos.Count)]));                    
                }
            }
        }
    }

    /// <summary>
    /// Unity calls this on a click over the object's collider, and it counts as a TAP.
    /// </summary>
    void OnMouseDown () {
        setNewTouch (TouchType.TAP);
    }

    void Update () {
        // Checked each frame: isStanding is set before the coroutine starts, so only one stand
        // runs at a time.
        if (this.canBeTouched && !this.isTouched && !this.isStanding) {
            this.isStanding = true;
            StartCoroutine ("Play", AnimType.STAND);
        }
    }
}
