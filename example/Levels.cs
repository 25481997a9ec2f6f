// The levels, built in code as the engine's editor would hold them, with blank placeholder art
// (textures, clips and movies by name only). They hold no logic of the game.
using System.Linq;
using UnityEngine;

/// <summary>
/// Each builder runs inside Engine.LoadNow after the last level's objects whose root is not kept
/// are destroyed. Nothing it creates is awoken until it returns, so a builder can wire fields
/// across objects in any order.
/// </summary>
public static class Levels
{
	/// <summary>
	/// The order of these calls sets each level's index, which LoadNow stores in
	/// Application.loadedLevel: Splash is 0, MainMenu 1 and Book2Movie 6. Lookups by name take the
	/// first match, so a second level with the same name would never load.
	/// </summary>
	public static void Register()
	{
		Engine.AddLevel("Splash", Splash);
		Engine.AddLevel("MainMenu", MainMenu);
		// The page id is the page's position in its book in DataManagerObject, so Book1Cover is
		// page 0 of book 1; only covers pass true and get a Start button.
		Engine.AddLevel("Book1Cover", () => Page(1, 0, "BOOK1_COVER", true));
		Engine.AddLevel("Book1Page1", () => Page(1, 1, "BOOK1_PAGE1", false));
		Engine.AddLevel("Book1Page2", () => Page(1, 2, "BOOK1_PAGE2", false));
		Engine.AddLevel("Book2Cover", () => Page(2, 0, "BOOK2_COVER", true));
		Engine.AddLevel("Book2Movie", Movie);
	}

	/// <summary>
	/// The GameObject constructor already adds the object to Engine.objects, so it belongs to the
	/// level being built; without a parent it is a root.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static Texture2D Texture(string name, int width, int height) { return new Texture2D(width, height) { name = name }; }
	static AudioClip Sound(string name, float length) { return new AudioClip { name = name, length = length }; }

	/// <summary>
	/// A click sends message to target with the button object itself as argument, because
	/// UIButtonMessage.Send passes its gameObject. That is how a receiver reads the
	/// ButtonMessageParameters added here: Button("Next", hud, "changePage", 1) carries intParam 1.
	/// </summary>
	static GameObject Button(string name, GameObject target, string message, int intParam = 0, string stringParam = null)
	{
		GameObject button = Obj(name);
		Send(button, target, message, UIButtonMessage.Trigger.OnClick);
		ButtonMessageParameters parameters = button.AddComponent<ButtonMessageParameters>();
		parameters.intParam = intParam;
		parameters.stringParam = stringParam;
		return button;
	}

	/// <summary>
	/// Each call adds a new UIButtonMessage, so one object can hold several, each answering only
	/// its own trigger.
	/// </summary>
	static void Send(GameObject button, GameObject target, string message, UIButtonMessage.Trigger trigger)
	{
		UIButtonMessage buttonMessage = button.AddComponent<UIButtonMessage>();
		buttonMessage.target = target;
		buttonMessage.functionName = message;
		buttonMessage.trigger = trigger;
	}

	/// <summary>A parental gate's button: the press goes to one message, the release to another.</summary>
	static GameObject GateButton(GameObject button, GameObject gate, string press, string release)
	{
		// OnPress(true) fires only the OnPress component and OnPress(false) only the OnRelease
		// one, because UIButtonMessage.OnPress picks the trigger from isPressed.
		Send(button, gate, press, UIButtonMessage.Trigger.OnPress);
		Send(button, gate, release, UIButtonMessage.Trigger.OnRelease);
		return button;
	}

	static void Splash()
	{
		SplashScreenManager splash = Obj("Splash").AddComponent<SplashScreenManager>();
		splash.splashesSetup = new[] { Texture("studio_logo", 1024, 768), Texture("publisher_logo", 800, 600) };
		splash.blackPixel = Texture("black_pixel", 1, 1);
	}

	/// <summary>
	/// Every level except Splash builds its own copy of these data objects. currentBook is picked
	/// with FirstOrDefault, so an id no book has, such as MainMenu's 0, leaves it null.
	/// </summary>
	static DataManager DataManagerObject(bool testPage, int currentBookId)
	{
		GameObject go = Obj("DataManager");
		DataManager dataManager = go.AddComponent<DataManager>();
		go.AddComponent<LocalizationManager>();
		go.AddComponent<PlayerDataManager>();
		dataManager.languages = new[] { new LanguageInformation { id = 0, identifier = "french" }, new LanguageInformation { id = 1, identifier = "english" } };
		dataManager.books = new[] {
			Book(1, "Book1Cover", "Book1Page1", "Book1Page2"),
			Book(2, "Book2Cover", "Book2Movie"),
		};
		dataManager.currentBook = dataManager.books.FirstOrDefault(b => b.id == currentBookId);
		dataManager.testPage = testPage;
		LoadingScreen loadingScreen = Obj("LoadingScreen").AddComponent<LoadingScreen>();
		loadingScreen.splashLogo = Texture("loading_logo", 512, 256);
		loadingScreen.blackTexture = Texture("black", 1, 1);
		loadingScreen.wheel = Texture("wheel", 64, 64);
		// Prefab takes the loading screen out of Engine.objects before LoadNow wakes the new
		// objects. The template is therefore neither awoken nor found; only an instantiated copy
		// comes alive.
		dataManager.splashScreenPrefab = Engine.Prefab(loadingScreen.gameObject);
		return dataManager;
	}

	/// <summary>
	/// Page ids come from each scene's position in the list: Book(2, "Book2Cover", "Book2Movie")
	/// gives Book2Cover id 0 and Book2Movie id 1.
	/// </summary>
	static BookInformation Book(int id, params string[] scenes)
	{
		return new BookInformation { id = id, pages = scenes.Select((scene, i) => new PageInformation { id = i, sceneName = scene }).ToArray() };
	}

	static void MainMenu()
	{
		// Book id 0 matches no book, so the menu runs with no current book and testPage false.
		DataManagerObject(false, 0);
		GameObject music = Obj("Music");
		// The AudioSource is added first so its clip can be set. MusicController's
		// RequireComponent then finds it, and AddComponent adds no second one.
		music.AddComponent<AudioSource>().clip = Sound("menu_music", 60f);
		music.AddComponent<MusicController>();

		GameObject hud = Obj("HUD");
		HudManager hudManager = hud.AddComponent<HudManager>();
		InAppManager inAppManager = hud.AddComponent<InAppManager>();
		// Both buttons carry intParam 0 and differ only in stringParam, which equals a language
		// identifier above.
		hudManager.languageButtons = new[] { Button("LanguageFrench", hud, "onChangeLanguage", 0, "french"), Button("LanguageEnglish", hud, "onChangeLanguage", 0, "english") };
		hudManager.previousButton = Obj("Previous");
		hudManager.nextButton = Obj("Next");
		hudManager.voiceButtonOn = Obj("VoiceOn");
		hudManager.voiceButtonOff = Obj("VoiceOff");
		GameObject flag = Obj("LanguageFlag");
		LocalizedSprite localizedSprite = flag.AddComponent<LocalizedSprite>();
		localizedSprite.sprite = flag.AddComponent<UISprite>();
		localizedSprite.spriteNamePrefix = "flag_";
		hudManager.localizedSprites = new[] { localizedSprite };
		// intParam 1 and 2 equal the book ids built in DataManagerObject.
		Button("Book1", hud, "startFable2", 1);
		Button("Book2", hud, "startFable2", 2);
		// index is the position in this array, so LockPackage2 gets 0, LockPackage3 1 and
		// LockPackage4 2. Each lock checks its index in Start and deactivates itself when that
		// product is bought.
		inAppManager.lockPackages = new[] { "LockPackage2", "LockPackage3", "LockPackage4" }.Select((name, i) => {
			LockPackageDesactivation lockPackage = Obj(name).AddComponent<LockPackageDesactivation>();
			lockPackage.index = i;
			return lockPackage;
		}).ToArray();

		GameObject gate = Obj("ParentalControl");
		ParentalControlManager parentalControl = gate.AddComponent<ParentalControlManager>();
		parentalControl.parentalControlGO = Obj("ParentalBanner", gate);
		parentalControl.parentalControlTweenPosition = parentalControl.parentalControlGO.AddComponent<TweenPosition>();
		parentalControl.fillTexture = Obj("ParentalFill", parentalControl.parentalControlGO).AddComponent<UISprite>();
		parentalControl.fillTexture.fillAmount = 0f;
		// Deactivating the banner also hides its child ParentalFill, since activeInHierarchy
		// follows the parent. Neither is found by GameObject.Find or listed by show until the
		// banner is activated.
		parentalControl.parentalControlGO.SetActive(false);
		parentalControl.mainMenu = hudManager;
		parentalControl.purchaseHandler = hud;
		// GateButton returns the same object, so the TweenScale sits beside its two
		// UIButtonMessage components.
		hudManager.fbButtonTween = GateButton(Obj("FacebookButton"), gate, "GoToFacebook", "ReleaseFacebookButton").AddComponent<TweenScale>();
		GameObject moreGamesButton = GateButton(Obj("MoreGamesButton"), gate, "GoToMoreGames", "ReleaseMoreGameButton");
		hudManager.crossPromoTween = moreGamesButton.AddComponent<TweenScale>();
		GateButton(Obj("RestoreButton"), gate, "RestoreInapp", "ReleaseRestore");
		// Each lock is also a gate button, so pressing it reaches the gate with the lock object as
		// argument.
		foreach (LockPackageDesactivation lockPackage in inAppManager.lockPackages)
		{
			GateButton(lockPackage.gameObject, gate, "PurchaseInapp", "ReleasePurchaseButton");
		}

		GameObject moreGames = Obj("MoreGames");
		parentalControl.playhavenRequester = moreGames.AddComponent<PlayHaven.PlayHavenContentRequester>();
		moreGames.AddComponent<PlayHavenRequest>();
		// A click on MoreGames sends Request to its own object, and GameObject.SendMessage calls
		// it on each component there that has such a method.
		Send(moreGames, moreGames, "Request", UIButtonMessage.Trigger.OnClick);

		GameObject title = Obj("Title");
		RefreshableText refreshableText = title.AddComponent<RefreshableText>();
		refreshableText.label = title.AddComponent<UILabel>();
		refreshableText.textId = "TITLE";
		Obj("MenuPage").AddComponent<MenuPageHUD>().activatedGameObjectsTab = new[] { moreGames, moreGamesButton };
		GameObject fps = Obj("FPS");
		fps.AddComponent<GUIText>();
		fps.AddComponent<HUDFPS>();
	}

	/// <summary>
	/// The clip is stored in the Animation under its own name, and the ClipAudio uses that name as
	/// id. Omitted sounds give an empty audioClips array, as for fox_stand.
	/// </summary>
	static AnimClipInformation Clip(Animation animation, string name, float length, AnimType type, WrapMode wrapMode, params AudioClip[] sounds)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		animation.AddClip(clip, name);
		return new AnimClipInformation { type = type, clip = clip, wrapMode = wrapMode, clips = new ClipAudio { id = name, audioClips = sounds } };
	}

	static void Page(int bookId, int pageId, string textKey, bool firstPage)
	{
		DataManagerObject(true, bookId);
		GameObject page = Obj("Page");
		BookManager bookManager = page.AddComponent<BookManager>();
		bookManager.pageId = pageId;
		bookManager.bookId = bookId;
		page.AddComponent<AudioSource>();
		// The voice clip name follows the text key: "BOOK1_PAGE1" gives "voice_book1_page1".
		bookManager.voiceClipToPlay = Sound("voice_" + textKey.ToLower(), 4f);
		bookManager.delayToPlayVoice = 1f;
		GameObject text = Obj("Text", page);
		Obj("TextLabel", text).AddComponent<UILabel>().text = textKey;
		bookManager.textObjects = new[] { text };

		GameObject fox = Obj("Fox", page);
		Animation animation = fox.AddComponent<Animation>();
		AnimManager animManager = fox.AddComponent<AnimManager>();
		animManager.animPool = animation;
		AnimClipInformation touch = Clip(animation, "fox_touch", 1f, AnimType.TOUCH, WrapMode.Once, Sound("fox_laugh", 1f));
		touch.touchType = TouchType.TAP;
		touch.particleSystemToEmitOnce = Obj("Stars", fox).AddComponent<ParticleSystem>();
		AnimClipInformation stand = Clip(animation, "fox_stand", 1.5f, AnimType.STAND, WrapMode.Loop);
		stand.maxAnimLoop = 3;
		animManager.objectAnimations = new[] {
			Clip(animation, "fox_start", 2f, AnimType.START_PAGE_ANIM_FWD, WrapMode.Once, Sound("fox_hello", 1f)),
			Clip(animation, "fox_start_back", 2f, AnimType.START_PAGE_ANIM_BACK, WrapMode.Once),
			stand,
			touch,
		};
		bookManager.animatedObjects = new[] { animManager };

		GameObject hud = Obj("HUD");
		HudManager hudManager = hud.AddComponent<HudManager>();
		// Previous sends changePage with intParam -1 and Next with 1.
		hudManager.previousButton = Button("Previous", hud, "changePage", -1);
		hudManager.nextButton = Button("Next", hud, "changePage", 1);
		// Both voice buttons send the same enableSound; only the button object passed as argument
		// tells them apart.
		hudManager.voiceButtonOn = Button("VoiceOn", hud, "enableSound");
		hudManager.voiceButtonOff = Button("VoiceOff", hud, "enableSound");
		Button("Home", hud, "GoToHome");
		// Only a cover (firstPage true) gets a Start button, which sends startFable.
		if (firstPage) Button("Start", hud, "startFable");
		hudManager.bookManager = bookManager;
		Animation camera = Obj("Camera").AddComponent<Animation>();
		// Each clip is stored under the name that forwardAnimName and previousAnimName repeat
		// below.
		camera.AddClip(new AnimationClip { name = "camera_forward", length = 1f }, "camera_forward");
		camera.AddClip(new AnimationClip { name = "camera_previous", length = 1f }, "camera_previous");
		hudManager.mainCameraAnimation = camera;
		hudManager.forwardAnimName = "camera_forward";
		hudManager.previousAnimName = "camera_previous";
	}

	static void Movie()
	{
		// Book id 2 makes book 2 the current book; this level is that book's page 1.
		DataManagerObject(false, 2);
		VideoVisualizer videoVisualizer = Obj("Movie").AddComponent<VideoVisualizer>();
		videoVisualizer.standAloneComponent = true;
		videoVisualizer.videoNamesToPlay = new[] { "turtle_ending_1.mp4", "turtle_ending_2.mp4" };
		videoVisualizer.sceneToLoad = "MainMenu";
	}
}
