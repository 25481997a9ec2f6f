/*
 * Checks the main menu and the settings that DataManager keeps: the language taken from the system
 * or from the saves, localized texts and token replacement, the language button's cycle, opening a
 * book, the premium mode and the frame rate label. Each test starts from a fresh save folder
 * through Game.Start, and passes keepSaves to read back what an earlier start or ES2.Save wrote.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void SettingsAtStartTakeTheSavedLanguageOverTheSystemOneAndReadBackVoiceAndPackages()
	{
		CultureInfo system = CultureInfo.CurrentUICulture;
		try
		{
			// With French as the system culture and no language saved yet, the first start must
			// pick french; the finally block restores the culture, which the other tests share.
			CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
			Game.Start("MainMenu");
			Assert.Equal("french", DataManager.GetInstance().getCurrentLang().identifier);
			Assert.Equal("french", Game.Saved("language"));

			// The next start with keepSaves reads these saves back: buyProduct2 returns as product
			// 1, and product 0, which was never saved, as false.
			ES2.Save("english", DataManager.es2Settings.pcDataPath + "/saves.txt?tag=language");
			ES2.Save(false, DataManager.es2Settings.pcDataPath + "/saves.txt?tag=voiceOn");
			ES2.Save(true, DataManager.es2Settings.pcDataPath + "/saves.txt?tag=buyProduct2");
			Game.Start("MainMenu", true);
			DataManager dataManager = DataManager.GetInstance();
			Assert.Equal("english", dataManager.getCurrentLang().identifier);
			Assert.False(dataManager.voiceOn);
			Assert.True(dataManager.getBoughtProductStateByID(1));
			Assert.False(dataManager.getBoughtProductStateByID(0));

			Game.Wait(0.1f);
			Application.LoadLevel("Book1Page1");
			Game.Wait(0.1f);
			// After a level change the same DataManager is found, and no second one exists.
			Assert.Same(dataManager, DataManager.GetInstance());
			Assert.Single(Object.FindObjectsOfType(typeof(DataManager)));
		}
		finally
		{
			CultureInfo.CurrentUICulture = system;
		}
	}

	[Fact]
	public void TextsShowInTheLanguageAndTokensReplaceX()
	{
		Game.Start("MainMenu");
		Game.Wait(0.1f);
		Assert.Equal("My picture books", Game.Find("Title").GetComponent<UILabel>().text);

		LocalizationManager localization = DataManager.GetInstance().getLocalizationManager();
		// Key and text alternate line by line; X takes the argument, and for the [SENSOR] key 0.5
		// is shown as 50%.
		File.WriteAllText(System.AppContext.BaseDirectory + "Resources/Languages/test.txt", "HELLO\nHello X!\n[SENSOR]SHOOT_ACCURACY\nX%\n");
		Assert.True(localization.LoadLanguage("test"));
		Assert.Equal("Hello Tom!", localization.GetText("HELLO", "Tom"));
		Assert.Equal("50%", localization.GetText("[SENSOR]SHOOT_ACCURACY", "0.5"));
		Assert.False(localization.LoadLanguage("klingon"));
	}

	[Fact]
	public void ChangeLanguageWrapsRoundSavesRefreshesAndShowsTheCurrentButtonAndSprites()
	{
		Game.Start("MainMenu");
		Game.Wait(0.1f);
		Assert.Null(Game.Find("LanguageFrench"));
		Assert.Equal("flag_english", Game.Find("LanguageFlag").GetComponent<UISprite>().spriteName);
		// The visible button is named after the current language; clicking it moves to the next
		// one, and French wraps back to English.
		Game.Click("LanguageEnglish");
		Assert.Equal("french", Game.Saved("language"));
		Assert.Equal("Mes livres d'images", Game.Find("Title").GetComponent<UILabel>().text);
		Assert.Null(Game.Find("LanguageEnglish"));
		Assert.Equal("flag_french", Game.Find("LanguageFlag").GetComponent<UISprite>().spriteName);
		Game.Click("LanguageFrench");
		Assert.Equal("english", Game.Saved("language"));
		Assert.NotNull(Game.Find("LanguageEnglish"));
	}

	[Fact]
	public void OpeningABookLoadsItsFirstPageAndItsStartButtonTheNext()
	{
		Game.Start("MainMenu");
		Game.Wait(0.1f);
		Game.Click("Book1");
		// 8 s covers the loading screen's fade in, load and fade out.
		Game.Wait(8f);
		Assert.Equal("Book1Cover", Game.Level);
		Assert.Equal(1, DataManager.GetInstance().CurrentBook.id);
		Game.Click("Start");
		Game.Wait(8f);
		Assert.Equal("Book1Page1", Game.Level);
		Assert.Equal(1, DataManager.GetInstance().CurrentBook.CurrentPage.id);
	}

	[Fact]
	public void PremiumMenuHidesItsObjects()
	{
		Game.Start("MainMenu");
		// Set after awake and before the first frame runs.
		Game.Get<MenuPageHUD>().premium = true;
		Game.Wait(0.1f);
		Assert.Null(Game.Find("MoreGames"));
		Assert.Null(Game.Find("MoreGamesButton"));
		Assert.NotNull(Game.Find("Book1"));
	}

	[Fact]
	public void FpsCounterShowsTheRateColouredByItsThresholds()
	{
		Game.Start("MainMenu");
		foreach (var (frame, shown) in new[] { (0.2f, "\"5.00 FPS\" at (150, 0, 100, 50) RGBA(1, 0, 0, 1)"), (1f / 15f, "\"15.00 FPS\" at (150, 0, 100, 50) RGBA(1, 0.92, 0.016, 1)"), (1f / 60f, "\"60.00 FPS\" at (150, 0, 100, 50) RGBA(0, 1, 0, 1)") })
		{
			// About one second of frames at each rate: 5 frames of 0.2 s show 5.00 FPS in red,
			// 1/15 s frames show 15 FPS in yellow, and 1/60 s frames show 60 FPS in green.
			for (int i = 0; i < 1f / frame; i++) Engine.Frame(frame);
			Assert.Contains("label " + shown, Engine.Draws);
		}
	}
}
