/*
 * Checks the screens between levels: the splash sequence and its tap to skip, the movies played
 * before a level, and the loading screen in its default, fade-out-first and wait-for-input modes,
 * plus the music it starts. Time passes through Game.Wait and Engine.Frame, and draws are read
 * from Engine.Draws.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
	[Fact]
	public void SplashShowsTheDataFoldersImageFirstThenTheSetOnesAndATapSkipsEachToMainMenu()
	{
		Game.Start("Splash");
		Game.Wait(1.2f);
		Assert.Contains("studio_logo", Engine.Draws.Last());

		Directory.CreateDirectory(Application.dataPath + "/Conf");
		// The image is drawn 1536 wide to fill the 768-high screen, centred, so x = (1024 − 1536)
		// / 2 = −256.
		File.WriteAllBytes(Application.dataPath + "/Conf/Splash.jpg", Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAABCAAAAADRSSBWAAAAC0lEQVR4nGNg+A8AAQIBAEK+vGgAAAAASUVORK5CYII="));
		Engine.Load("Splash");
		float start = Time.time;
		foreach (string splash in new[] { "Splash.jpg at (-256, 0, 1536, 768)", "studio_logo", "publisher_logo" })
		{
			Game.Wait(1.2f);
			Assert.Contains(splash, Engine.Draws.Last());
			// A tap is seen on the next frame and skips the splash on screen; three taps reach
			// MainMenu in under 4 s, and an output that splits into two parts shows MainMenu
			// loaded once.
			Engine.Tap();
			Engine.Frame(1f / 30f);
		}
		Assert.Equal("MainMenu", Game.Level);
		Assert.True(Time.time - start < 4f);
		Assert.Equal(2, Game.Output.ToString().Split("MainMenu loaded").Length);
	}

	[Fact]
	public void MoviesPlayInOrderThenTheirLevelLoads()
	{
		Game.Start("Book2Movie");
		Game.Wait(0.2f);
		string output = Game.Output.ToString();
		Assert.InRange(output.IndexOf("[movie] turtle_ending_1.mp4"), 0, output.IndexOf("[movie] turtle_ending_2.mp4"));
		Assert.Equal("MainMenu", Game.Level);
	}

	[Fact]
	public void LoadingScreenIsMadeOnceAndFadesInLoadsFadesOutThenRaisesItsEventOnce()
	{
		Game.Start("MainMenu");
		Game.Wait(0.1f);
		LoadingScreen screen = Game.Get<LoadingScreen>();
		Game.Click("Book1");
		Game.Wait(2f);
		Assert.Equal("MainMenu", Game.Level);
		Assert.Contains("texture loading_logo", Engine.Draws.Last());
		Game.Wait(2f);
		Assert.Equal("Book1Cover", Game.Level);
		Assert.Same(screen, Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(LoadingScreen))));
		int raised = 0;
		screen.splashScreenOver += () => raised++;
		Game.Wait(4f);
		// A handler added after the load is raised once; the event is then cleared and nothing is
		// drawn.
		Assert.Equal(1, raised);
		Assert.True(screen.isEventNull());
		Assert.Empty(Engine.Draws);
	}

	[Fact]
	public void LoadingScreenThatFadesOutFirstLoadsItsLevelOnceTheFadeOutEnds()
	{
		Game.Start("MainMenu");
		DataManager.GetInstance().splashScreenPrefab.GetComponent<LoadingScreen>().splashType = LoadingScreen.SplashType.FadeOutThenLoadNextLevel;
		Game.Wait(0.1f);
		Game.Get<LoadingScreen>().StartSplash("Splash");
		Game.Wait(6.5f);
		// When fading out first, the level is still MainMenu 6.5 s after StartSplash and becomes
		// Splash by 7.5 s.
		Assert.Equal("MainMenu", Game.Level);
		Game.Wait(1f);
		Assert.Equal("Splash", Game.Level);
	}

	[Fact]
	public void LoadingScreenWaitingForInputHoldsUntilAKey()
	{
		Game.Start("MainMenu");
		Game.Wait(0.1f);
		LoadingScreen screen = Game.Get<LoadingScreen>();
		screen.waitForInput = true;
		Game.Click("Book1");
		Game.Wait(10f);
		// Ten seconds on, the screen still waits with its event set, until Engine.Key.
		Assert.False(screen.isEventNull());
		Engine.Key();
		Game.Wait(4f);
		Assert.True(screen.isEventNull());
	}

	[Fact]
	public void MusicPlaysWhenTheLoadingScreenEnds()
	{
		Game.Start("Book1Page1");
		Game.Wait(0.1f);
		Game.Click("Home");
		Game.Wait(4f);
		AudioSource music = Game.Find("Music").audio;
		// The music is silent while the loading screen is up, and plays and loops once it ends.
		Assert.False(music.isPlaying);
		Game.Wait(4f);
		Assert.True(music.isPlaying && music.loop);
	}
}
