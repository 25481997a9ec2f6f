/*
 * Plays a list of full-screen movies in order, then loads a scene. When standAloneComponent is
 * set, this starts by itself in Start, and the videos can be skipped by input.
 */
using UnityEngine;
using System.Collections;

public class VideoVisualizer : MonoBehaviour {
	
	public string[] videoNamesToPlay;
	public float[] videoDurations;

	private DataManager dataManager;
	public bool standAloneComponent = false;
	public string sceneToLoad;
	private bool skippedExternalSplash = false;
	private bool skipped             = false;
	private bool videoCanBeSkipped   = false;
	private AudioSource audioSource  = null;
	
	void Awake(){
		// Adds an audio source with linear rolloff when the component wakes.
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		dataManager = DataManager.GetInstance();
	}
	
	void Start(){
		if(standAloneComponent){

			videoCanBeSkipped = true;
			playCurrentVideos(null, null, sceneToLoad);
		}
	}
	
	/// <summary>
	/// The arguments are not read; the movie names come from videoNamesToPlay and the next scene
	/// from sceneToLoad.
	/// </summary>
	void playCurrentVideos(Object[] videos, Object[] audioClips, string sceneToLoadAfterwards){
		//plays sequentially from 0 to videos.length
		StartCoroutine("playIphoneMovies");
	}
	

	IEnumerator playIphoneMovies()
	{
		for(int vidId = 0 ; vidId < videoNamesToPlay.Length ; ++vidId)
		{
			// Each movie is played full screen over black and can be cancelled by input. A frame
			// passes before the next one starts.
			Handheld.PlayFullScreenMovie(videoNamesToPlay[vidId], Color.black , FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
			yield return 0;
		}
		
		Application.LoadLevel(sceneToLoad); //ensure this is the last instruction called
	}

	void OnGUI () {
	}
}
