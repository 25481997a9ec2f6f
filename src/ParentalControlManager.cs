/*
 * Gates a Facebook link, more-games content, an in-app purchase and a purchase restore behind a
 * press-and-hold banner. A press method shows the banner, starts the hold timer and flags its
 * action, and the matching Release method ends the hold. Update fills the progress sprite, cancels
 * the hold on an early release, runs the flagged action once the hold lasts pressDuration, and
 * slides the banner away after release.
 */
using UnityEngine;

public class ParentalControlManager : MonoBehaviour
{
	public GameObject parentalControlGO;
	public TweenPosition parentalControlTweenPosition;
	public UISprite fillTexture;
	public HudManager mainMenu;
	public PlayHaven.PlayHavenContentRequester playhavenRequester;
	public GameObject purchaseHandler;
	public float pressDuration = 2f;
	private float timer = -1f;
	private float bannerGoBackTimer = -1f;
	
	private bool isDisplayed;
	
	private bool willRelease;
	
	private bool isFacebook;
	private bool isMoreGames;
	private bool isPurchase;
	private bool isRestore;
	
	private GameObject messageSender;
	
	public void GoToFacebook()
	{
		isDisplayed = true;
		ActivateBanner();
		isFacebook = true;
	}
	
	public void GoToMoreGames()
	{
		isDisplayed = true;
		ActivateBanner();
		isMoreGames = true;
	}
	
	public void PurchaseInapp(GameObject _sender)
	{
		isDisplayed = true;
		ActivateBanner();
		isPurchase = true;
		messageSender = _sender;
	}
	
	public void RestoreInapp()
	{
		isDisplayed = true;
		ActivateBanner();
		isRestore = true;
	}
	
	public void ReleaseFacebookButton()
	{
		willRelease = true;
		bannerGoBackTimer = Time.time;
		
		isFacebook = false;
	}
	
	public void ReleaseMoreGameButton()
	{
		willRelease = true;
		bannerGoBackTimer = Time.time;
		
		isMoreGames = false;
	}
	
	public void ReleasePurchaseButton()
	{
		willRelease = true;
		bannerGoBackTimer = Time.time;
		
		isPurchase = false;
	}
	
	public void ReleaseRestore()
	{
		willRelease = true;
		bannerGoBackTimer = Time.time;
		
		isRestore = false;
	}
	
	void ActivateBanner()
	{
		if(!parentalControlGO.active)
		{
			parentalControlGO.SetActiveRecursively(true);
		}
		parentalControlTweenPosition.Play(true);
		
		willRelease = false;
		// Resetting willRelease and bannerGoBackTimer here stops a retract scheduled by an earlier
		// release from hiding the banner during this new hold.
		timer = Time.time;
		bannerGoBackTimer = -1f;	
	}
	
	void Update()
	{
		if(timer != -1)
		{
			// Fill is elapsed time over pressDuration, so 1s into the default 2s hold gives 0.5.
			fillTexture.fillAmount = (Time.time - timer) / pressDuration;
		}
		
		// A release before pressDuration cancels the hold and clears the fill without running any
		// action.
		if(isDisplayed && timer != -1 && ((Time.time - timer) < pressDuration) && parentalControlGO.active && willRelease)
		{
			timer = -1f;
			fillTexture.fillAmount = 0f;
		}
		else if(isDisplayed && timer != -1 && ((Time.time - timer) >= pressDuration) && parentalControlGO.active && !willRelease)
		{
			UnlockControl();
			timer = -1f;
			
			fillTexture.fillAmount = 0f;
		}
		
		// The banner slides back 2 * pressDuration after the release, which is 4s with the
		// default.
		if(isDisplayed && willRelease && bannerGoBackTimer != -1 && ((Time.time - bannerGoBackTimer) >= pressDuration * 2) && parentalControlGO.active)
		{
			parentalControlTweenPosition.Play(false);
			
			bannerGoBackTimer = -1f;
			isDisplayed = false;
		}
	}
	
	void UnlockControl()
	{
		// Flags are checked in this order, so the first one that is set wins.
		if(isFacebook)
		{
			mainMenu.SendMessage("goTOFaceBookPage");
		}
		else if(isMoreGames)
		{
			playhavenRequester.Request();
		}
		else if(isPurchase)
		{
			purchaseHandler.SendMessage("OnPurchase", messageSender);
		}
		else if(isRestore)
		{
			purchaseHandler.SendMessage("RestoreInAppPurchases");
		}
	}
}
