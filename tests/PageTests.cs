/*
 * Checks a book's pages: the cover's localized text and voice, the characters' start, stand and
 * touch clips with their sound and particles, the page buttons and the voice switch. Playing reads
 * the clip name through Animation.playingClip, so a one-shot clip reads as null once its length
 * has run.
 */
using UnityEngine;
using Xunit;

public class PageTests
{
	static string Playing(string name) { return Game.Find(name).GetComponent<Animation>().playingClip; }

	[Fact]
	public void APageLocalizesItsLabelsReadsItsVoiceAndStartsItsCharactersOnceTheLoadingScreenIsOver()
	{
		Game.Start("MainMenu");
		Game.Wait(0.1f);
		DataManager.GetInstance().voiceOn = false;
		Game.Click("Book1");
		Game.Wait(5f);
		Assert.Equal("Book1Cover", Game.Level);
		Assert.Equal("The little fox and the moon", Game.Find("TextLabel").GetComponent<UILabel>().text);
		AudioSource voice = Game.Find("Page").audio;
		Assert.True(voice.isPlaying && voice.mute);
		Assert.Equal("voice_book1_cover", voice.clip.name);
		// Five seconds after the click, the loading screen still covers the cover and the fox has
		// not started; 3 s later its clip plays.
		Assert.Null(Playing("Fox"));
		Game.Wait(3f);
		Assert.Equal("fox_start_back", Playing("Fox"));
	}

	[Fact]
	public void ACharacterPlaysItsStartThenStandsAndATouchPlaysItsTouchClipSoundAndParticles()
	{
		Game.Start("Book1Page1");
		Game.Wait(0.1f);
		Assert.Equal("fox_start", Playing("Fox"));
		Assert.Equal("fox_hello", Game.Find("Fox").audio.clip.name);
		Game.Find("Fox").SendMessage("OnMouseDown");
		// A touch during the start clip changes nothing; 2.1 s later the fox stands, with a single
		// PlayClip coroutine running.
		Assert.Equal("fox_start", Playing("Fox"));
		Game.Wait(2.1f);
		Assert.Equal("fox_stand", Playing("Fox"));
		Assert.Single(Engine.coroutines, c => c.method == "PlayClip");
		Game.Find("Fox").SendMessage("OnMouseDown");
		Game.Wait(0.1f);
		// A touch while the fox stands plays the touch clip, the laugh and the stars, and the fox
		// stands again 1.1 s later.
		Assert.Equal("fox_touch", Playing("Fox"));
		Assert.True(Game.Find("Fox").audio.isPlaying);
		Assert.Equal("fox_laugh", Game.Find("Fox").audio.clip.name);
		Assert.True(Game.Find("Stars").GetComponent<ParticleSystem>().isPlaying);
		Game.Wait(1.1f);
		Assert.Equal("fox_stand", Playing("Fox"));
	}

	[Fact]
	public void AClipThatCannotBeInterruptedIgnoresATouch()
	{
		Game.Start("Book1Page1");
		Game.Wait(2.2f);
		// Every clip is made uninterruptible after the start clip has ended, so the touch leaves
		// the stand clip playing.
		foreach (AnimClipInformation clip in Game.Get<AnimManager>().objectAnimations) clip.canBeInterupted = false;
		Game.Find("Fox").SendMessage("OnMouseDown");
		Game.Wait(0.1f);
		Assert.Equal("fox_stand", Playing("Fox"));
	}

	[Fact]
	public void PageNavigationKeepsToTheBookAndTheLastPageLeadsHome()
	{
		Game.Start("Book1Cover");
		Game.Wait(0.5f);
		// Next is not there 0.5 s in; the cover never shows Previous, and changePage with the
		// previous button leaves the cover loaded.
		Assert.Null(Game.Find("Next"));
		Game.Wait(0.6f);
		Assert.Null(Game.Find("Previous"));
		HudManager hud = Game.Get<HudManager>();
		hud.SendMessage("changePage", hud.previousButton);
		Game.Wait(4f);
		Assert.Equal("Book1Cover", Game.Level);
		Game.Click("Next");
		// Next first plays the camera's forward clip; the next page is loaded within 8.5 s.
		Assert.Equal("camera_forward", Playing("Camera"));
		Game.Wait(8.5f);
		Assert.Equal("Book1Page1", Game.Level);
		Assert.NotNull(Game.Find("Previous"));

		Game.Start("Book1Page2");
		// Next on Book1Page2, the book's last page, goes back to MainMenu.
		Game.Wait(1.1f);
		Game.Click("Next");
		Game.Wait(4f);
		Assert.Equal("MainMenu", Game.Level);
	}

	[Fact]
	public void VoiceOffIsSavedMutesThePageAndSwapsTheButtons()
	{
		Game.Start("Book1Page1");
		Game.Wait(0.1f);
		Game.Click("VoiceOn");
		Assert.Equal("False", Game.Saved("voiceOn"));
		Assert.True(Game.Find("Page").audio.mute);
		Assert.Null(Game.Find("VoiceOn"));
		Game.Click("VoiceOff");
		Assert.Equal("True", Game.Saved("voiceOn"));
		Assert.False(Game.Find("Page").audio.mute);
		Assert.NotNull(Game.Find("VoiceOn"));
	}
}
