/*
 * Loads a language's key-to-text table from a Resources text asset and answers lookups by key,
 * optionally putting a token into the text.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class LocalizationManager : MonoBehaviour {
	Hashtable textTable = null;
	bool init = false;
	
	public bool isInitOver() {
		return init;
	}
	

    public void setCurrentLanguage(LanguageInformation lang) {
        this.LoadLanguage (lang.identifier);
    }
	
	public bool LoadLanguage (string locFileName) {
        // Loads Resources/Languages/<name>. If the file is missing, it returns false and the
        // previous table is kept.
        string lang_filename = "Languages/" + locFileName;
        TextAsset lang_file = (TextAsset)Resources.Load(lang_filename, typeof(TextAsset));  // Find the file
        if (lang_file == null) return false;  // If file doesn't exist, end here
        
        // Load and parse the text file into the string table
		if (textTable == null)
        	textTable = new Hashtable();
		textTable.Clear();

		StringReader rs = new StringReader(lang_file.text);
		// The file alternates a key line and a value line. Reading stops at the first pair lacking
		// either line, and a repeated key makes Hashtable.Add throw.
		while (true) {
			string key = rs.ReadLine();
			string content = rs.ReadLine();
			if (key != null && content != null) {
				textTable.Add(key, content);
			}
			else {
				break;
			}
		}		
		rs.Close();
		init = true;
        return true;
    }

    private void debugHashTable () {
        foreach (DictionaryEntry entry in this.textTable) {
            Debug.Log (entry.Key + " / " + entry.Value);
            Debug.Log (this.textTable [ entry.Key ]);
        }
    }

    public string GetText(string key) {
        // A key that is absent gives null.
        return this.textTable [ key ] as string;
    }

    public string GetText (string key, string token) {
        // For this key the token is parsed as a fraction and scaled to a percentage, so "0.5"
        // becomes "50".
        if (key == "[SENSOR]SHOOT_ACCURACY") {
            float newVal = float.Parse (token);
            newVal = 100 * newVal;
            token = "" + newVal;
        }
        string currentChoice = this.textTable [ key ] as string;
        // Every capital X in the text is replaced by the token.
        return currentChoice.Replace ("X", token);
    }

	// Use this for initialization
	void Start () {
	}
	
	public void externalLoadLanguage()
	{
		DataManager dataManager = DataManager.GetInstance ();
		LoadLanguage ( dataManager.getSavedLanguage() );
	}
}
