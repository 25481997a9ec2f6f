/*
 * Plays a sequence of full-screen splash images and then loads the MainMenu scene. Awake loads an
 * optional Conf/Splash.jpg from the data folder and puts it before the configured splashes, and
 * nextSplash then advances the index and starts each fade. Update drives the timers: it fades a
 * splash in over splashFadeDuration, holds it for splashDisplayDuration and fades it out before
 * the next one. OnGUI draws the current splash with the computed alpha, and a click during a hold
 * skips ahead.
 */
using UnityEngine;
using System.Collections;

public class SplashScreenManager : MonoBehaviour
{		
	private float splashOldAlphaValue;
	
	private float splashCurrentAlphaValue;
	
	private float splashStartFadeTimer = -1f;
	private float splashFadeDuration = 1f;
	private float splashNewAlphaValue = 1f;
	private int splashIndex = -1;
	
	private float splashDisplayTimer = -1f;
	private float splashDisplayDuration = 2f;
	
	public Texture2D[] splashesSetup;
	private Texture2D[] splashes;
	
	public bool splashDisplayed;
	
	public Texture2D blackPixel;
	
	private bool externLoadDone;
	
	public bool loadingOver;
	
	private AsyncOperation async;
	
	private bool launchedMainMenu;
	
	void Awake()
	{
		StartCoroutine("loadExternSplash");
	}
	
	IEnumerator loadExternSplash()
	{
		string url = "file://" + Application.dataPath + "/Conf/Splash.jpg";
		WWW img = new WWW(url);
		yield return img;
		if(img.error == null)
		{
			sortSplashes(img.texture);
		}
		else
		{
			splashes = splashesSetup;
		}
		// This is set before nextSplash starts. nextSplash runs at once up to its first yield, so
		// splashIndex is already valid when OnGUI begins drawing.
		externLoadDone = true;
		
		StartCoroutine("nextSplash");
	}
	
	void sortSplashes(Texture2D externSplash)
	{
		// The external image goes first, so 3 configured splashes give a 4-slot array with the
		// external one at index 0.
		splashes = new Texture2D[splashesSetup.Length + 1];
		splashes[0] = externSplash;
		for(int i = 1; i < splashes.Length; i++)
		{
			splashes[i] = splashesSetup[i-1];
		}
	}
	
	void Start()
	{	
	}
	
	IEnumerator loadGame()
	{
		async = Application.LoadLevelAsync("Calcomania - Game");
		yield return async;
		
		loadingOver = true;
	}
	
	void Update()
	{		
		if(!splashDisplayed)
		{
			checkSplashClick();
		}

		if(splashStartFadeTimer != -1f && (Time.time - splashStartFadeTimer) < splashFadeDuration)
		{
			float sinceStart = (Time.time - splashStartFadeTimer) / splashFadeDuration;
			// Halfway through a 1s fade from 0 to 1, the alpha is 0.5.
			splashCurrentAlphaValue = Mathf.Lerp(splashOldAlphaValue, splashNewAlphaValue, sinceStart);
		}
		else if(splashStartFadeTimer != -1f && (Time.time - splashStartFadeTimer) >= splashFadeDuration)
		{
			splashDisplayTimer = Time.time;
			splashCurrentAlphaValue = splashNewAlphaValue;
			splashStartFadeTimer = -1f;
			
			// Only a finished fade-out moves on to the next splash; a finished fade-in leaves the
			// display timer running for the hold.
			if(splashCurrentAlphaValue == 0f)
			{
				StartCoroutine("nextSplash");
			}
		}
		
		if(splashDisplayTimer != -1f && ((Time.time - splashDisplayTimer) >= splashDisplayDuration) && (splashIndex + 1 < splashes.Length))
		{
			splashOldAlphaValue = 1f;
			splashNewAlphaValue = 0f;
			splashCurrentAlphaValue = splashOldAlphaValue;
			
			splashDisplayTimer = -1f;
			splashStartFadeTimer = Time.time;
		}
		if(splashDisplayTimer != -1f && ((Time.time - splashDisplayTimer) >= splashDisplayDuration) && (splashIndex + 1 == splashes.Length))
		{
			splashOldAlphaValue = 1f;
			splashNewAlphaValue = 0f;
			splashCurrentAlphaValue = splashOldAlphaValue;
			
			splashDisplayTimer = -1f;
			splashStartFadeTimer = Time.time;
		}
	}
	
	void OnGUI()
	{
		if(!externLoadDone)
		{
			return;
		}
		
		if(!splashDisplayed)
		{
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), blackPixel);
			Color backColor = GUI.color;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, splashCurrentAlphaValue);
			
			float aspectRatioTexture = (float)splashes[splashIndex].height / (float)splashes[splashIndex].width;
			float aspectRatioScreen = (float)Screen.height / (float)Screen.width;
			
			// Landscape textures that are relatively taller than the screen are fitted to its
			// width and cropped top and bottom. For example, a 1000x800 image on a 1024x768 screen
			// is drawn 819.2 high at y = -25.6.
			if(aspectRatioTexture > aspectRatioScreen && aspectRatioTexture < 1)
			{
				float newHeight = Screen.width * aspectRatioTexture;
				GUI.DrawTexture(new Rect(0, (Screen.height - newHeight) * 0.5f, Screen.width, newHeight), splashes[splashIndex]);
			}
			else
			{
				float newWidth = Screen.height / aspectRatioTexture;
				GUI.DrawTexture(new Rect((Screen.width - newWidth) * 0.5f, 0, newWidth, Screen.height), splashes[splashIndex]);
			}
			GUI.color = backColor;
		}
		else
		{
			if(!launchedMainMenu)
			{
				launchedMainMenu = true;
				Application.LoadLevel("MainMenu");
			}
		}
	}
	
	IEnumerator nextSplash()
	{
		if(splashIndex + 1 < splashes.Length)
		{
			splashIndex++;
		if(loadingOver)
		{
			splashOldAlphaValue = 1f;
			splashNewAlphaValue = 0f;
		}
			else
		{
			splashOldAlphaValue = 0f;
			splashNewAlphaValue = 1f;
		}
			splashCurrentAlphaValue = splashOldAlphaValue;
			
			splashStartFadeTimer = Time.time;
			splashDisplayTimer = -1f;
		}
		else
		{
			splashStartFadeTimer = -1f;
			splashDisplayTimer = -1f;
			splashDisplayed = true;
			// This is set together with splashDisplayed, so OnGUI's synchronous LoadLevel is
			// skipped when the sequence ends here.
			launchedMainMenu = true;
			
			
			async = Application.LoadLevelAsync("MainMenu");
			yield return async;
			loadingOver = true;
		}
	}
	
	void checkSplashClick()
	{
		if(Input.GetMouseButtonUp(0) && splashDisplayTimer != -1f)
		{
			splashOldAlphaValue = 1f;
			splashNewAlphaValue = 0f;
			splashCurrentAlphaValue = splashOldAlphaValue;
			
			splashDisplayTimer = -1f;
			splashStartFadeTimer = Time.time;
			
			// nextSplash runs at once up to its first yield, so its fade settings replace the
			// fade-out set above. On the last splash it starts the MainMenu load instead.
			StartCoroutine("nextSplash");
		}
	}
}
