/*
 * Shows in its label the localized text for textId, fetched from the shared DataManager's
 * LocalizationManager at Start and again on each refreshText call.
 */
using UnityEngine;

public class RefreshableText : MonoBehaviour {
	
	private DataManager dataManager;
	private LocalizationManager localizationManager;
	
	public UILabel label;
	
	public string textId;
	
	// Use this for initialization
	void Start () {

		dataManager = DataManager.GetInstance();
		
		localizationManager = dataManager.getLocalizationManager();
		refreshText();
	}
	
	public void refreshText() {
		if(label != null)
		{
			label.text = localizationManager.GetText(textId);
		}
	}
}
