/*
 * Sets a UI sprite to the image for the current language by appending the language identifier to
 * spriteNamePrefix.
 */
using UnityEngine;

public class LocalizedSprite : MonoBehaviour {

	private DataManager dataManager;
	private PlayerDataManager playerDataManager;

	public UISprite sprite;
	
	public string spriteNamePrefix;

	/// <summary>
	/// Fetches the manager references on the first call only.
	/// </summary>
	public void InitSprite()
	{
		if (dataManager == null)
		{
			//Singletons instances.
			dataManager = DataManager.GetInstance();
			playerDataManager = dataManager.getPlayerDataManager();
		}

		// With prefix "title_" and identifier "xx", the sprite name becomes "title_xx".
		sprite.spriteName = spriteNamePrefix + DataManager.GetInstance().getCurrentLang().identifier;
	}
	
	public void RefreshSprite()
	{
		sprite.spriteName = spriteNamePrefix + DataManager.GetInstance().getCurrentLang().identifier;
	}
}
