/*
 * Fades a full-screen splash in, loads a scene behind it, then fades it out and notifies
 * listeners. StartSplash resets alpha to 0 and sets FadeIn. While fading in, alpha rises by
 * fadeSpeed per second; at full opacity loadNextLevel loads levelToLoad asynchronously and moves
 * to FadeWaiting. After waitTime seconds, or a key press when waitForInput is set, alpha falls,
 * and below zero the splash stops, stage music starts and splashScreenOver is invoked once and
 * then cleared. With useSprites the sprite alphas are driven from Update; otherwise OnGUI draws
 * textures and repeats the same threshold handling.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour {
	public int guiDepth = 0;
	public string levelToLoad = string.Empty;
	public Texture2D splashLogo = null;
	public bool waitForInput = false;
	public float fadeSpeed = 0.3f;
	public float waitTime = 0.5f;
	public bool startAutomatically = true;
	public GUISkin customSkin = null;
	
	private enum FadeStatus
	{
		Paused = 0,
		FadeIn = 1,
		FadeWaiting = 2,
		FadeOut = 3,
	};

	public enum SplashType
	{
		LoadNextLevelThenFadeOut,
		FadeOutThenLoadNextLevel,
	};

	public enum LogoPositioning
	{
		Centered,
		Stretched,
	};
	
	private Rect blackBGRect = new Rect();
	private Rect wheelRect = new Rect();
	/// <summary>
	/// Paused makes the Update switch do nothing, but needUpdate, not status, decides whether a
	/// splash runs at all.
	/// </summary>
	private FadeStatus status = FadeStatus.FadeIn;
	private Rect splashLogoPos = new Rect();
	private float timeFadingInFinished;
	private float loadingTimer = -1.0f;
	private string textToDisplay;
	private float alpha = 0;
	public Texture2D blackTexture = null;
	public Texture2D wheel = null;
	private float currentRotation = 0f;
	
	public SplashType splashType = SplashType.LoadNextLevelThenFadeOut;
	public LogoPositioning logoPositioning = LogoPositioning.Centered;
	private float velocity;
	/// <summary>
	/// Set only by StartSplash and cleared when the fade-out finishes; while false, Update and
	/// OnGUI do nothing.
	/// </summary>
	private bool needUpdate = false;
	/// <summary>
	/// Blocks a second loadNextLevel coroutine while alpha stays at 1 across frames.
	/// </summary>
	private bool isLoading  = false;

	public bool useSprites = false;
	public UISprite backgroundSprite;
	public UISprite logoSprite;
	public Renderer spriteRenderer;

	public GameObject loadingGUI;
	
	void Start()
	{
		textToDisplay = "Loading";

		if (loadingGUI != null)
		{
			loadingGUI.SetActiveRecursively(false);
		}

		if(startAutomatically){
			status = FadeStatus.FadeIn;
		}else{
			status = FadeStatus.Paused;
		}
		
		if(splashLogo != null && logoPositioning == LogoPositioning.Centered){
			splashLogoPos.x = Screen.width/2-Screen.width*0.5f/2f;
			// With a 1000x600 screen, y is 300 - 150 = 150 and height is 250; the background rect
			// is set only in this centered branch.
			splashLogoPos.y = Screen.height/2-Screen.width*0.15f;
			splashLogoPos.width = Screen.width*0.6f;
			splashLogoPos.height = Screen.width*0.25f;
			blackBGRect = new Rect(0,0, Screen.width, Screen.height);
			if(wheel != null){
				wheelRect = new Rect(Screen.width/2-Screen.width*0.25f/2f, Screen.height-Screen.height*0.15f, Screen.width*0.05f, Screen.width*0.05f);
			}
		}
		else if(splashLogo != null){
			splashLogoPos.x = 0;
			splashLogoPos.y = 0;
			splashLogoPos.width = Screen.width;
			splashLogoPos.height = Screen.height;
		}
				
		if(splashType == SplashType.LoadNextLevelThenFadeOut){
			// Keeps this object alive through the load it starts, so it can fade out and fire its
			// event in the new scene.
			DontDestroyOnLoad(gameObject);
		}
		
		if(Application.levelCount <= 1 || levelToLoad == string.Empty){
			Debug.LogWarning("Invalid levelToLoad value.");
		}
	}

	/// <summary>
	/// Calling this again during a splash restarts it from transparent, with loading allowed again.
	/// </summary>
	public void StartSplash(){
		alpha = 0f;
		status = FadeStatus.FadeIn;
		needUpdate = true;
		isLoading = false;
		if(backgroundSprite != null)
			backgroundSprite.alpha = 0f;
		if(logoSprite != null)
			logoSprite.alpha = 0f;

		if (loadingGUI != null)
		{
			loadingGUI.SetActiveRecursively(true);
		}
	}

	public delegate void SplashScreenOverHandler();
	public event SplashScreenOverHandler splashScreenOver;

	public bool splashNeedsUpdate(){
		return needUpdate;
	}

	public void StartSplash(string scene)
	{
		levelToLoad = scene;
		StartSplash ();
		// Starts the one-second timer that OnGUI uses to add loading dots.
		loadingTimer = Time.time;
		textToDisplay = "Loading";
	}
	
	void Update()
	{
		if (needUpdate)
		{
			switch(status){
			case FadeStatus.FadeIn:
				// At fadeSpeed 0.3, alpha goes from 0 to 1 in about 3.3 seconds.
				velocity = fadeSpeed*Time.deltaTime;
				alpha += velocity;
				currentRotation = Mathf.SmoothDampAngle(currentRotation, currentRotation+30, ref velocity, 0.1f);
				break;
			case FadeStatus.FadeWaiting:
				// Groups as (no input wait and waitTime elapsed) or (input wait and any key held).
				if(!waitForInput && (Time.time >= timeFadingInFinished + waitTime) || (waitForInput && Input.anyKey)){
					status = FadeStatus.FadeOut;
				}
				break;
			case FadeStatus.FadeOut:
				velocity = fadeSpeed*Time.deltaTime;
				alpha += -velocity;
				currentRotation = Mathf.SmoothDampAngle(currentRotation, currentRotation+30, ref velocity, 0.1f);
				break;
			}

			if(useSprites){
				backgroundSprite.alpha = alpha;
				logoSprite.alpha = alpha;

				if(alpha > 1){
					alpha = 1;
					// Alpha is held at 1 during FadeIn while loading, and isLoading stops repeated
					// coroutines; without loading first, the hold starts at once.
					if(splashType == SplashType.LoadNextLevelThenFadeOut){
						if(Application.levelCount >= 1 && levelToLoad != string.Empty && !isLoading){
							StartCoroutine("loadNextLevel");
						}
					}
					else{
						status = FadeStatus.FadeWaiting;
						timeFadingInFinished = Time.time;
					}
				}
				
				// In LoadNextLevelThenFadeOut mode this is the end of the splash: the cursor is
				// released, the GUI hidden and the listeners called.
				if(alpha < 0){
					if(splashType == SplashType.FadeOutThenLoadNextLevel){
						if(Application.levelCount >= 1 && levelToLoad != string.Empty && !isLoading){
							StartCoroutine("loadNextLevel");
						}
					}
					else{
						Screen.lockCursor = false;
						needUpdate = false;

						if (loadingGUI != null)
						{
							loadingGUI.SetActiveRecursively(false);
						}
						
						if (MusicController.GetInstance() != null)
						{
							MusicController.GetInstance().playStageMusic();
						}
						if(splashScreenOver != null)
						{
							splashScreenOver.Invoke();
							// Clearing after invoking means each subscription runs once, and a new
							// listener must subscribe for the next splash.
							splashScreenOver = null;
						}

					}
				}
			}
		}
	}
	
	void OnGUI()
	{
		if(needUpdate && !useSprites){
			GUI.depth = guiDepth;
			if(splashLogo != null)
			{
				GUI.skin = customSkin;
				// The black background uses double alpha, so at alpha 0.5 it is already opaque
				// while the logo is half visible.
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, Mathf.Clamp01(alpha*2));
				GUI.DrawTexture(blackBGRect, blackTexture);
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, Mathf.Clamp01(alpha));
				if(wheel != null){
					// The GUI matrix is saved before rotating around the wheel's center and
					// restored afterwards, so the logo is not drawn rotated.
					Matrix4x4 m = GUI.matrix;
					GUIUtility.RotateAroundPivot(currentRotation, new Vector2(wheelRect.x+wheelRect.width/2f, wheelRect.y+wheelRect.height/2f));
					GUI.DrawTexture(wheelRect, wheel);
					GUI.matrix = m;
				}
				GUI.DrawTexture(splashLogoPos, splashLogo);
				// Adds one dot to textToDisplay for each second that passes after loadingTimer.
				if((Time.time - loadingTimer) >= 1.0f){
					loadingTimer = Time.time;
					textToDisplay += ".";
				}

				if(alpha > 1){
					alpha = 1;
					if(splashType == SplashType.LoadNextLevelThenFadeOut){
						if(Application.levelCount >= 1 && levelToLoad != string.Empty && !isLoading){
							StartCoroutine("loadNextLevel");
						}
					}
					else{
						status = FadeStatus.FadeWaiting;
						timeFadingInFinished = Time.time;
					}
				}
				
				if(alpha < 0){
					if(splashType == SplashType.FadeOutThenLoadNextLevel){
						if(Application.levelCount >= 1 && levelToLoad != string.Empty && !isLoading){
							StartCoroutine("loadNextLevel");
						}
					}
					else{
						needUpdate = false;
						if (MusicController.GetInstance() != null)
						{
							MusicController.GetInstance().playStageMusic();
						}
						if(splashScreenOver != null)
						{
							splashScreenOver.Invoke();
							splashScreenOver = null;
						}
					}
				}
				
			}
		}
	}
	
	IEnumerator loadNextLevel()
	{
		isLoading = true;
		yield return Application.LoadLevelAsync(levelToLoad);
		// After the new scene is loaded, the global volume is set to 1 or 0 from the sound
		// setting.
		AudioListener.volume = DataManager.GetInstance().isSoundOn() ? 1 : 0;
		status = FadeStatus.FadeWaiting;
		timeFadingInFinished = Time.time;
	}

	/// <summary>
	/// After 0.8 seconds, optionally targets the Map scene and then restarts the splash.
	/// </summary>
	IEnumerator waitABit(bool loadMap)
	{
		yield return new WaitForSeconds(0.8f);
		if(loadMap)
		{
			levelToLoad = "Map";
		}
		StartSplash();
	}

	public void resetEvents(){
		splashScreenOver = null;
	}

	public bool isEventNull(){
		return (splashScreenOver == null);
	}
}
