/*
 * Holds app-wide state in one persistent instance: language choice, voice and sound flags,
 * purchased-product flags, forward or backward mode, and the current book and page. Awake keeps
 * the first instance across scene loads and runs initParameters, which restores saved values
 * through ES2 and loads the localization table. Other components reach it through GetInstance.
 * Language and purchase changes are written back under tags of one save path.
 */
using UnityEngine;
using System;

public class DataManager : MonoBehaviour {
    /// <summary>
    /// Null until the first Awake; GetInstance returns it.
    /// </summary>
    private static DataManager instance = null;
    private PlayerDataManager playerDataManager;
    public static ES2Settings es2Settings;
    private LoadingScreen loadingScreen;
    public GameObject splashScreenPrefab;
    
    private LocalizationManager localizationManager;
    
    // USER INTERFACE
    public LanguageInformation[] languages;
    /// <summary>
    /// Used as a language id rather than an array position; OnChangeLanguage cycles it.
    /// </summary>
    private int currentLangIndex = 0;
    /// <summary>
    /// Kept when neither a saved language nor a matching system language is found.
    /// </summary>
    private string currentLangIdentifier = "french";
    private bool soundOn = true;
    public bool voiceOn = true;
    public bool testPage = false;
    /// <summary>
    /// Read by AnimManager to choose forward or backward start clips.
    /// </summary>
    private bool isFwdMode = true;

    //BOOK INFO
    public BookInformation[] books;
    public BookInformation currentBook;
    /// <summary>
    /// Purchase flags for product ids 0, 1 and 2, false until loaded or set.
    /// </summary>
    private bool p1;
    private bool p2;
    private bool p3;
    /// <summary>
    /// Set by InAppManager so its store setup runs once while this instance persists.
    /// </summary>
    [HideInInspector]
    public bool inAppInit;

    void Awake() {
        // A later copy, such as one in a scene loaded again, destroys itself so the first keeps
        // its state.
        if (GetInstance () != null) {
            Destroy (this.gameObject);
        }
        else {
            instance = this;
            DontDestroyOnLoad (this.gameObject);
            playerDataManager = GetComponent<PlayerDataManager>();
            initParameters ();
        }
    }

    void Start () {
        // Test mode fakes the end of loading so a page scene can run on its own.
        if (testPage) {
            BookManager bookMan = FindObjectOfType (typeof(BookManager)) as BookManager;
            bookMan.SendMessage ("OnLoadingScreenComplete");
            HudManager hudMan = FindObjectOfType(typeof(HudManager)) as HudManager;
            hudMan.SendMessage ("OnLoadingScreenComplete");
        }
        // With no loading screen in the scene, the splash prefab is created and told to load the
        // level already open.
        if (FindObjectOfType (typeof(LoadingScreen)) == null) {//FirstInitScreen init
            GameObject loadingScreenGO = (GameObject)Instantiate (splashScreenPrefab, Vector3.zero, Quaternion.identity);
            loadingScreen = loadingScreenGO.GetComponent<LoadingScreen> ();
            loadingScreen.levelToLoad = Application.loadedLevelName;
        }
    }

    public BookInformation CurrentBook {
        get {
            return this.currentBook;
        }
        set {
            this.currentBook = value;
        }
    }

    /// <summary>
    /// Both searches are linear by id. If no book or page matches, the previous current value
    /// stays.
    /// </summary>
    public void SetCurrentBookAndPageById(int bookId, int pageId) {
        foreach (BookInformation book in this.books) {
            if (book.id == bookId) {
                CurrentBook = book;
                break;
            }
        }
        foreach (PageInformation page in CurrentBook.pages) {
            if (page.id == pageId) {
                CurrentBook.CurrentPage = page;
                break;
            }
        }
    }
    
    public LocalizationManager getLocalizationManager() {
        return this.localizationManager;
    }
    
    public void saveLanguage (LanguageInformation lang) {
        this.currentLangIdentifier = lang.identifier;
        this.currentLangIndex = lang.id;
        this.localizationManager.setCurrentLanguage (lang);
        saveData(ElementsToSave.LANGUAGE);
    }

    public LanguageInformation OnChangeLanguage() {
        // Wraps to 0 after the last position: with three languages, 2 becomes 0. The lookup is by
        // id, so the cycle reaches every language only when ids run from 0 to Length-1.
        if (this.currentLangIndex + 1 < this.languages.Length) {
            this.currentLangIndex++;
        }
        else {
            this.currentLangIndex = 0;
        }
        LanguageInformation askedLang = this.getLanguage (this.currentLangIndex);
        this.saveLanguage (askedLang);
        // Text already on screen is re-read in the new language.
        foreach (RefreshableText refreshableText in FindObjectsOfType (typeof(RefreshableText))) {
            refreshableText.refreshText ();
        }
        return askedLang;
    }

    public LanguageInformation getCurrentLang() {
        return this.getLanguage (this.currentLangIndex);
    }

    public string getSavedLanguage() {
        return currentLangIdentifier;
    }

    /// <summary>
    /// Returns the first match, or null.
    /// </summary>
    public LanguageInformation getLanguage(string identifier) {
        foreach (LanguageInformation li in this.languages) {
            if (li.identifier == identifier) {
                return li;
            }
        }
        return null;
    }

    public LanguageInformation getLanguage (int id) {
        foreach (LanguageInformation li in this.languages) {
            if (li.id == id) {
                return li;
            }
        }
        return null;
    }

    void saveData(ElementsToSave toSave ) {
        // Only LANGUAGE writes anything, storing the identifier under the "language" tag of
        // saves.txt.
        switch (toSave) {
        case ElementsToSave.OPTIONS:
            break;
        case ElementsToSave.MUTE:
            break;   
        case ElementsToSave.LANGUAGE:
            string path = DataManager.es2Settings.pcDataPath + "/saves.txt";
            ES2.Save (this.currentLangIdentifier, path + "?tag=language");
            break;
        }
    }

    void initParameters() {
        // Built first, since every save path is formed from es2Settings.pcDataPath.
        es2Settings = new ES2Settings ();
        es2Settings.encrypt = false;
        es2Settings.pcDataPath = Application.persistentDataPath;
        es2Settings.saveLocation = ES2.SaveLocation.PlayerPrefs;       
        //localization Manager
        this.localizationManager = this.gameObject.GetComponent<LocalizationManager>();
        string savePath = DataManager.es2Settings.pcDataPath + "/saves.txt";
        if (ES2.Exists (savePath + "?tag=language")) {
            this.currentLangIdentifier = ES2.Load<string> (savePath + "?tag=language");
            // The index is recovered by looking up the saved identifier in languages.
            currentLangIndex = this.getLanguage (this.currentLangIdentifier).id;          
        }
        else {
            // The enum name is lowercased, so SystemLanguage.French gives "french". It is compared
            // with each identifier, and a match is saved at once.
            string actualLang = Application.systemLanguage.ToString();
            actualLang = actualLang.ToLower();
            foreach (LanguageInformation lang in this.languages) {
                if (lang.identifier == actualLang) {
                    saveLanguage (lang);
                    break;
                }
            }
        }
        loadBoughtProducts (savePath);

        if (ES2.Exists (savePath + "?tag=voiceOn")) {
            this.voiceOn = ES2.Load<bool> (savePath + "?tag=voiceOn");
        }

        // Runs last so the table follows whichever identifier the branches above settled on.
        this.localizationManager.setCurrentLanguage (this.getLanguage (this.currentLangIdentifier));
    }

    /// <summary>
    /// A product with no saved tag keeps its current flag.
    /// </summary>
    public void loadBoughtProducts(string path) {
        if (ES2.Exists (path + "?tag=buyProduct1")) {
            this.p1 = ES2.Load<bool> (path + "?tag=buyProduct1");
        }
        if (ES2.Exists (path + "?tag=buyProduct2")) {
            this.p2 = ES2.Load<bool> (path + "?tag=buyProduct2");
        }
        if (ES2.Exists (path + "?tag=buyProduct3")) {
            this.p3 = ES2.Load<bool> (path + "?tag=buyProduct3");
        }
    }

    /// <summary>
    /// Ids 0 to 2 map to the three flags; any other id returns the first flag.
    /// </summary>
    public bool getBoughtProductStateByID (int id) {
        if (id == 0) {
            return this.p1;
        }
        if (id == 1) {
            return this.p2;
        }
        if (id == 2) {
            return this.p3;
        }

        return this.p1;
    }

    /// <summary>
    /// Updates the flag and saves it under its own tag; ids outside 0 to 2 change nothing.
    /// </summary>
    public void setBoughtProductStateByID(int id, bool value) {
        string path = DataManager.es2Settings.pcDataPath + "/saves.txt";

        if (id == 0) {
            this.p1 = value;
            ES2.Save (value, path + "?tag=buyProduct1");
        }
        else if (id == 1) {
            this.p2 = value;
            ES2.Save (value, path + "?tag=buyProduct2");
        }
        else if (id == 2) {
            this.p3 = value;
            ES2.Save (value, path + "?tag=buyProduct3");
        }
    }

    public bool isSoundOn() {
        return soundOn;
    }
    public void saveSound(bool b) {
        // loadSound only sets the in-memory flag, and the MUTE case of saveData writes nothing.
        this.loadSound (b);
        saveData (ElementsToSave.MUTE);
    }
    public void loadSound(bool b) {
        soundOn = b;
    }

    public static DataManager GetInstance() {
        return instance;
    }
    public PlayerDataManager getPlayerDataManager() {
        return this.playerDataManager;
    }

    public void setCurrentForwardMode (bool currentFwdMode) {
        this.isFwdMode = currentFwdMode;
    }

    public bool IsCurrentModeForward () {
        return this.isFwdMode;
    }
}
