/*
 * Drives the book's on-screen controls: page arrows, voice toggle, language buttons, store
 * purchases and a social link. Awake hides both arrows and sets the voice icons, and Start
 * refreshes the language visuals in the main menu and subscribes to the LoadingScreen's
 * splashScreenOver event. When that event fires, the current page id is read and, after
 * timeToWaitBeforeDisplayHud seconds, each arrow is shown or hidden. A page change updates
 * currentPageId, refreshes the arrows, plays a camera clip and asks the LoadingScreen to load that
 * page's scene.
 */
using UnityEngine;
using System.Collections;

public class HudManager : MonoBehaviour {

	DataManager dataManager;
	LoadingScreen loadingScreen;

	public GameObject previousButton;
	public GameObject nextButton;
	public Animation mainCameraAnimation;
	public string forwardAnimName;
	public string previousAnimName;
	public float timeToWaitBeforeDisplayHud = 1.0f;
	public BookManager bookManager;

	//Language Management
	public GameObject[] languageButtons;
	LocalizationManager localizationManager;

	//Current page
	private int currentPageId;

	//Social Tweening
	public TweenScale fbButtonTween;
	public TweenScale crossPromoTween;

	public GameObject voiceButtonOn;
	public GameObject voiceButtonOff;

	InAppManager inAppManager;

	[SerializeField]
	public LocalizedSprite[] localizedSprites;

	void Awake(){
		inAppManager = GetComponent<InAppManager>();
		//Singletons instances.
		dataManager = DataManager.GetInstance();

		localizationManager = dataManager.getLocalizationManager();
		
		// The two tweens play only when the loaded scene is build index 1 or 8.
		if(Application.loadedLevel == 1 || Application.loadedLevel == 8){
			if(fbButtonTween != null){
				fbButtonTween.Play(true);
			}
			if(crossPromoTween != null){
				crossPromoTween.Play(true);
			}
		}


		// Both arrows stay hidden until the splash finishes and checkButtons runs after the delay.
		previousButton.SetActiveRecursively(false);
		nextButton.SetActiveRecursively(false);

		// Exactly one of the two voice icons is active, matching dataManager.voiceOn.
		if (dataManager.voiceOn)
		{
			voiceButtonOff.SetActiveRecursively(false);
			voiceButtonOn.SetActiveRecursively(true);
		}
		else
		{
			voiceButtonOff.SetActiveRecursively(true);
			voiceButtonOn.SetActiveRecursively(false);
		}
		
	}

	void Start () {
		if (Application.loadedLevelName.Contains("MainMenu"))
		{
			loadLanguage(dataManager.getCurrentLang());
			loadSprites();
		}
		// A LoadingScreen must exist in the scene, because navigation and the arrow display both
		// depend on it and its event.
		loadingScreen = FindObjectOfType(typeof(LoadingScreen)) as LoadingScreen;
		loadingScreen.splashScreenOver +=new LoadingScreen.SplashScreenOverHandler(OnLoadingScreenComplete);
	}

	/**
	 * Changing the language of the app.
	 */
	public void onChangeLanguage(){
		LanguageInformation newLang = dataManager.OnChangeLanguage();
		loadLanguage(newLang);
		loadSprites();
	}

	/// <summary>
	/// Hides every button whose ButtonMessageParameters.stringParam differs from the language
	/// identifier and activates the last one that matches. Buttons without that component are left
	/// as they are, and if none matches, all buttons that have it stay hidden.
	/// </summary>
	private void loadLanguage(LanguageInformation lang){
		GameObject currentLangButton = null;
		foreach (GameObject langButton in  languageButtons)
		{
			if (langButton.GetComponent<ButtonMessageParameters>() != null)
			{
				if (lang.identifier == langButton.GetComponent<ButtonMessageParameters>().stringParam)
				{
					currentLangButton = langButton;
				}
				else
				{
					langButton.SetActiveRecursively(false);
				}
			}
		}
		if (currentLangButton != null)
		{
			currentLangButton.SetActiveRecursively(true);
		}
	}

	private void loadSprites(){
		foreach(LocalizedSprite localizedSprite in localizedSprites){
			localizedSprite.RefreshSprite();
		}
	}

	private void OnLoadingScreenComplete() {
		if ((dataManager.CurrentBook != null) && (dataManager.CurrentBook.CurrentPage != null)) {
			currentPageId = dataManager.CurrentBook.CurrentPage.id;
			// The main menu always counts as page 0, whatever page the book last stored.
			if (Application.loadedLevelName.Contains("MainMenu"))
			{
				currentPageId = 0;
			}
			StartCoroutine ("WaitAndCheckButtons");
		}
	}

	IEnumerator WaitAndCheckButtons() {

		yield return new WaitForSeconds(timeToWaitBeforeDisplayHud);
		checkButtons();
	}

	void checkButtons(){
		if (Application.loadedLevelName.Contains ("MainMenu")) {
						return;
				}
	
		if(currentPageId > 0){
			previousButton.SetActiveRecursively(true);
		}else{
			previousButton.SetActiveRecursively(false);
		}
		// With pages.Length 5, ids 0 to 4 all show the next arrow (4+1 <= 5), so the last page
		// keeps it and changePage turns that step into a return to the main menu.
		if(currentPageId+1 <= dataManager.CurrentBook.pages.Length){
						nextButton.SetActiveRecursively(true);
				} else {
						nextButton.SetActiveRecursively(false);
				}
	}

	void changePage(GameObject sender){
		if(sender != null){
			ButtonMessageParameters buttonMsgParam = sender.GetComponent<ButtonMessageParameters>();
			if(buttonMsgParam != null){
				// intParam is the signed step, for example 1 for next and -1 for previous.
				int changeFactor = buttonMsgParam.intParam;
				// A move happens only if the target id lies in 0..pages.Length-1. With 5 pages, id
				// 4 and step 1, the target 5 fails, and the else branch sends the player to
				// MainMenu.
				if(currentPageId + changeFactor < (dataManager.CurrentBook.pages.Length) && currentPageId + changeFactor >= 0){
					currentPageId += changeFactor;
					checkButtons();
					changeCurrentPage(currentPageId, changeFactor);
				}else if(changeFactor == 1 && (currentPageId+1) == (dataManager.CurrentBook.pages.Length)){
						loadingScreen.StartSplash("MainMenu");
				}
			}
		}
	}

	void enableSound(){
		// The voice setting is written to saves.txt under ES2's pcDataPath with the tag voiceOn,
		// then passed to bookManager, and the icons are swapped to match.
		string playerDataPath = DataManager.es2Settings.pcDataPath + "/saves.txt";
		//Voice Save !
		dataManager.voiceOn = !dataManager.voiceOn;
		bool saveVoiceBool = dataManager.voiceOn;
		ES2.Save(saveVoiceBool, playerDataPath+"?tag=voiceOn");
		bookManager.setVoiceOn(saveVoiceBool);
		if (saveVoiceBool)
		{
			voiceButtonOff.SetActiveRecursively(false);
			voiceButtonOn.SetActiveRecursively(true);
		}
		else
		{
			voiceButtonOff.SetActiveRecursively(true);
			voiceButtonOn.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Jumps to page 1 as a forward move, so the forward camera clip plays.
	/// </summary>
	void startFable(){
		int changeFactor = 1;
		currentPageId = 1;
		checkButtons();
		changeCurrentPage(currentPageId, changeFactor);
	}

	void startFable2(GameObject sender){
		ButtonMessageParameters buttonMsgParam = sender.GetComponent<ButtonMessageParameters>();
		// The sender's intParam chooses the book, which opens at page 0. A step of 0 counts as not
		// forward, so the previous clip plays.
		dataManager.SetCurrentBookAndPageById(buttonMsgParam.intParam, 0);
		int changeFactor = 0;
		currentPageId = 0;
		checkButtons();
		changeCurrentPage(currentPageId, changeFactor);
	}

	void goTOFaceBookPage(){
		Application.OpenURL("http://facebook.com/examplestudio");
	}

	void launchTale(){
	}

	private void changeCurrentPage(int newPageId, int factor){
		if(mainCameraAnimation != null){
			// Any step above zero is forward. Zero or less selects previousAnimName, and a clip is
			// played only if it exists on the Animation.
			bool forwardMode = factor > 0;
			if(forwardMode && mainCameraAnimation.GetClip(forwardAnimName) != null){
				mainCameraAnimation.Play(forwardAnimName);
			}else if(!forwardMode && mainCameraAnimation.GetClip(previousAnimName) != null){
				mainCameraAnimation.Play(previousAnimName);
			}
		}
		// The direction is stored before the scene load starts, so the next scene can read it.
		dataManager.setCurrentForwardMode(factor > 0);
		loadingScreen.StartSplash(dataManager.CurrentBook.pages[newPageId].sceneName);
	}


	public void GoToHome()
	{
		loadingScreen.StartSplash ("MainMenu");
	}

	public void OnPurchase(GameObject _sender)
	{
		// The sender's LockPackageDesactivation.index selects the entry in iosProductIds to
		// purchase.
		int index = _sender.GetComponent<LockPackageDesactivation>().index;
		inAppManager.purchaseProduct(inAppManager.iosProductIds[index]);
	}
}
