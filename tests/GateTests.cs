/*
 * Checks the main menu's hold-to-confirm gate. Each test starts MainMenu, runs 0.1 s, then holds a
 * button through Game.Hold, which sends OnPress true, runs the engine and sends OnPress false. A
 * 2.1 s hold runs the button's action: opening a page, requesting store content, or buying or
 * restoring a package. A purchase unlocks only when its product id has been added to IAP.paid, and
 * its result is read back from the saves file with Game.Saved.
 */
using UnityEngine;
using Xunit;

public class GateTests
{
	const string Pack2 = "com.melvedor.mescoloriagesfables.pack2";
	const string Pack3 = "com.melvedor.mescoloriagesfables.pack3";

	static void StartMenu()
	{
		Game.Start("MainMenu");
		Game.Wait(0.1f);
	}

	[Fact]
	public void AnEarlyReleaseRunsNothingAndTheBannerSlidesBackAfterTwicePressDuration()
	{
		StartMenu();
		Game.Hold("FacebookButton", 1f);
		// After a 1 s hold the fill stands at about half; once released it empties, and the banner
		// tween still runs forward at 3 s but not by 5.1 s.
		Assert.Equal(0.5f, Game.Find("ParentalFill").GetComponent<UISprite>().fillAmount, 1);
		Game.Wait(2f);
		Assert.DoesNotContain("[open]", Game.Output.ToString());
		Assert.Equal(0f, Game.Find("ParentalFill").GetComponent<UISprite>().fillAmount);
		Assert.True(Game.Find("ParentalBanner").GetComponent<TweenPosition>().forward);
		Game.Wait(2.1f);
		Assert.False(Game.Find("ParentalBanner").GetComponent<TweenPosition>().forward);
	}

	[Fact]
	public void FacebookPageOpensThroughTheGate()
	{
		StartMenu();
		Game.Hold("FacebookButton", 2.1f);
		Assert.Contains("[open] http://facebook.com/examplestudio", Game.Output.ToString());
	}

	[Fact]
	public void MoreGamesRequestsContentThroughTheGateAndThroughPlayHavenRequest()
	{
		StartMenu();
		Game.Hold("MoreGamesButton", 2.1f);
		Assert.Contains("[playhaven] content requested by MoreGames", Game.Output.ToString());
		Game.Click("MoreGames");
		Assert.Contains("Request good\n[playhaven] content requested", Game.Output.ToString());
	}

	[Fact]
	public void AnUnpaidPurchaseLeavesTheLockAndABoughtOneUnlocksIsSavedAndStaysUnlocked()
	{
		StartMenu();
		Game.Hold("LockPackage2", 2.1f);
		Assert.NotNull(Game.Find("LockPackage2"));
		Assert.Null(Game.Saved("buyProduct1"));

		IAP.paid.Add(Pack2);
		Game.Hold("LockPackage2", 2.1f);
		Assert.Null(Game.Find("LockPackage2"));
		// Pack2 is saved under buyProduct1, as Pack3 is under buyProduct2 below.
		Assert.Equal("True", Game.Saved("buyProduct1"));

		Game.Start("MainMenu", true);
		Game.Wait(0.1f);
		Assert.Null(Game.Find("LockPackage2"));
		Assert.NotNull(Game.Find("LockPackage3"));
	}

	[Fact]
	public void RestoreUnlocksOnlyTheBoughtPackages()
	{
		StartMenu();
		Game.Hold("RestoreButton", 2.1f);
		Assert.NotNull(Game.Find("LockPackage3"));

		IAP.paid.Add(Pack3);
		Game.Hold("RestoreButton", 2.1f);
		Assert.Null(Game.Find("LockPackage3"));
		Assert.NotNull(Game.Find("LockPackage2"));
		Assert.Equal("True", Game.Saved("buyProduct2"));
	}
}
