/*
 * Sets up one book page scene: delayed voice narration if an AudioSource exists, localized labels,
 * and, once the loading screen reports it is over, the page stored in DataManager and every listed
 * object's animation cycle started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BookManager : MonoBehaviour {
    private LoadingScreen loadingScreen;
    private DataManager dataManager;
    private LocalizationManager locManager;
    public int pageId;
    public int bookId;
    public AnimManager[] animatedObjects;
    public GameObject[] textObjects;
    public AudioClip voiceClipToPlay;
    public float delayToPlayVoice;
    

    void Awake() {
        this.dataManager = DataManager.GetInstance ();
        this.locManager = dataManager.getLocalizationManager ();
        // audio is the legacy shortcut to an attached AudioSource. The voice plays once after
        // delayToPlayVoice seconds and is muted while voice is off.
        if (audio != null) {
            this.audio.loop = false;
            this.audio.playOnAwake = false;
            this.audio.clip = voiceClipToPlay;
            StartCoroutine ("WaitAndPlayVoice");
            this.audio.mute = !dataManager.voiceOn;
        }
    }
    
    public void setVoiceOn (bool b) {
        this.audio.mute = !b;
    }

    private IEnumerator WaitAndPlayVoice () {
        yield return new WaitForSeconds (this.delayToPlayVoice);
        this.audio.Play ();
    }
	
	void Start () 
    {
        foreach (GameObject go in this.textObjects) {
            UILabel[] labels = go.GetComponentsInChildren<UILabel>();
            foreach (UILabel label in labels) {
                // Each label's current text serves as the localization key and is replaced by its
                // value.
                label.text = this.locManager.GetText (label.text);
            }
        }
        loadingScreen = FindObjectOfType (typeof(LoadingScreen)) as LoadingScreen;
        // Events are reset before this page adds its own handler.
        loadingScreen.resetEvents ();
        loadingScreen.splashScreenOver += new LoadingScreen.SplashScreenOverHandler(OnLoadingScreenComplete);
    }

    void OnLoadingScreenComplete() {      
        // The page is looked up within the book DataManager already holds as current.
        this.dataManager.SetCurrentBookAndPageById (this.dataManager.currentBook.id, this.pageId); 
        foreach (AnimManager animMan in this.animatedObjects) {
            // Started by name on each AnimManager, so the coroutine runs on that component.
            animMan.StartCoroutine ("StartAnimCycle");
        }
    }
}
