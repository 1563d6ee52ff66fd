/*
 * Drives a sprite-based touch button. Touch callbacks from the input system swap between pressed
 * and released sprites, and a release inside the collider plays a click sound and runs the action
 * chosen by the type field. Actions include changing the shared game speed, moving the playground
 * to checkout, handing touch over to the language flags, and opening store pages with an analytics
 * event. Awake must cache the renderer before Start draws the released sprite.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonController : InputBase {
	
	public enum Button { Sounds, Music, Play, Settings, Pause, Resume, Menu, Restart, Purchase, Rate, SpeedUp, SpeedDown, CloseTrolleyUI, GoToCheckOut, MoreGames, ChooseLanguage, Flag, Store, FirePatrol, HippoCar, HippoMiniGames , HippoCafe , HippoCarnival , ThreePigs , Replay , WWW};
	public Button type;
	/// <summary>
	/// Indexed by ButtonUp and ButtonDown: 0 is up and 1 is down; radio buttons also use 2 and 3
	/// for up and down while disabled, so they need four entries.
	/// </summary>
	public Sprite[] sprites;
	public bool radio;
	public AudioClip click_sound;
	SpriteRenderer button_renderer;
	/// <summary>
	/// Only chooses between the normal and disabled sprite pairs of a radio button; presses still
	/// dispatch when it is false.
	/// </summary>
	public bool  is_enabled = true;
	
	void Awake () {
		button_renderer = gameObject.GetComponent<SpriteRenderer>();
	}
	// Use this for initialization
	void Start () {
		Init();
	}
	public void Init(){
		ButtonUp();
	}
	
	/// <summary>
	/// Refreshes the sprite at once so a radio button shows its new enabled or disabled look
	/// without waiting for a touch.
	/// </summary>
	public void SetButtonState(bool enable){
		is_enabled = enable;
		ButtonUp();
	}
	
	void SwitchRadio(bool enable){		
		is_enabled = enable;
	}
	
	
	public void SoundsButton(){

	}

	public void ReplayButton(){
		PlayButton();
	}
	
	
	public void MusicButton(){

	}
	
	public void MoreGamesButton()
	{
		Application.OpenURL("market://search?q=pub:Example+Publisher");
	}
	
	public void PlayButton(){

	}
	
	/// <summary>
	/// The trolley UI is closed only if it is open, because toggleUI flips its state and would
	/// otherwise open it on the way to checkout.
	/// </summary>
	public void GoToCheckOutButton(){
		
		//Hide Go to checkout button 
		PlaygroundController.Instance.isCheckOutButtonPressed = true;
		PlaygroundController.Instance.GoToCheckOutbutton.gameObject.SetActive(false);
		if( PlaygroundController.Instance.Trolley.isUiOpened )
		{
			PlaygroundController.Instance.Trolley.toggleUI();
		}
		PlaygroundController.Instance.GoToCheckOut();
	}
	
	
	/// <summary>
	/// Caps speed at 9: a value of 8 passes the check and becomes 9, and 9 fails it and stays.
	/// </summary>
	public void SpeedUpButton(){
		if(PlaygroundController.Instance.gameSpeed <= 8){
			PlaygroundController.Instance.gameSpeed++;
		}
	}
	
	/// <summary>
	/// Floors speed at 1: a value of 2 becomes 1, and 1 stays.
	/// </summary>
	public void SpeedDownButton(){
		if(PlaygroundController.Instance.gameSpeed >= 2){
			PlaygroundController.Instance.gameSpeed--;
		}
	}
	
	public void RateButton()
	{
		Application.OpenURL("market://details?id=com.kidgame.supermarket");
	}
	
	public void SettingsButton(){

	}
	
	public void MenuButton(){

	}


	public void ChooseLanguageButton()
	{

		// The collider handover runs only after the 0.1 second shrink finishes, so the flags
		// cannot be touched while the button is still animating away.
		transform.DOScale(new Vector3(0f,0f,0),0.1f).OnComplete(delegate {
			GetComponent<Collider2D>().enabled = false;
			foreach(var o in MenuController.Instance.flags) o.GetComponent<Collider2D>().enabled = true;
		});
   	}
	
	public void PauseButton(){

	}
	
	public void ResumeButton(){

	}
	
	public void RestartButton(){

	}
	
	public void PurchaseButton(){

	}
	
	public void StoreButton()
	{
		// Each store button opens a store page, then logs an analytics event in the "MoreGames"
		// category with that target as its action.
		Application.OpenURL("market://details?id=com.talteTra.Babyshop");
        GoogleAnalytics.Instance.LogEvent("OpenURL: com.talteTra.Babyshop", "MoreGames", "", 0);
    }
	public void FirePatrol()
	{
		Application.OpenURL("market://details?id=com.JalneVan.HippoFirePatrol");
        GoogleAnalytics.Instance.LogEvent("OpenURL: com.JalneVan.HippoFirePatrol", "MoreGames", "", 0);
    }
	public void HippoCar()
	{
		Application.OpenURL("market://details?id=com.ValnoVik.HippoInTheCar");
        GoogleAnalytics.Instance.LogEvent("OpenURL: com.ValnoVik.HippoInTheCar", "MoreGames", "", 0);
    }
	public void HippoMinigames()
	{
		Application.OpenURL("market://details?id=com.ValnoVik.HippoMinigames");
        GoogleAnalytics.Instance.LogEvent("OpenURL: com.ValnoVik.HippoMinigames", "MoreGames", "", 0);
    }
	public void HippoCafe()
	{
		Application.OpenURL("market://details?id=com.ValnoVik.kidscafewithhippo");
        GoogleAnalytics.Instance.LogEvent("OpenURL: com.ValnoVik.kidscafewithhippo", "MoreGames", "", 0);
    }
	public void HippoCarnival()
	{
		Application.OpenURL ("market://details?id=com.ValnoVik.KidsCarnival");
        GoogleAnalytics.Instance.LogEvent("OpenURL: com.ValnoVik.KidsCarnival", "MoreGames", "", 0);
    }

	public void SkateButton()
	{
		Application.OpenURL("market://details?id=com.ValnoVik.HippoSkate");
        GoogleAnalytics.Instance.LogEvent("OpenURL: com.ValnoVik.HippoSkate", "MoreGames", "", 0);
    }
	public void GoodNightButton()
	{
		Application.OpenURL ("market://details?id=com.briverel.goodnight");
        GoogleAnalytics.Instance.LogEvent("OpenURL: com.briverel.goodnight", "MoreGames", "", 0);
    }
	public void FishingButton()
	{
		Application.OpenURL ("market://details?id=com.ValnoVik.HippoFishing");
        GoogleAnalytics.Instance.LogEvent("OpenURL: com.ValnoVik.HippoFishing", "MoreGames", "", 0);
    }
	public void MinigamesButton()
	{
		Application.OpenURL ("market://details?id=com.ValnoVik.HippoMinigames");
        GoogleAnalytics.Instance.LogEvent("OpenURL: com.ValnoVik.HippoMinigames", "MoreGames", "", 0);
    }
	public void AirportButton()
	{
		Application.OpenURL("market://details?id=com.ValnoVik.Airport2");
        GoogleAnalytics.Instance.LogEvent("OpenURL: com.ValnoVik.Airport2", "MoreGames", "", 0);
    }
	public void ThreePigsButton()
	{
		Application.OpenURL ("market://details?id=com.talvelin.ThreePigs");
        GoogleAnalytics.Instance.LogEvent("OpenURL: com.talvelin.ThreePigs", "MoreGames", "", 0);
    }
	/// <summary>
	/// Runs only from OnTouchUp after a release inside the collider; without a click sound it still
	/// dispatches, after printing a warning.
	/// </summary>
	public void OnButtonPress(){
		if(click_sound != null) {AudioController.PlaySound(click_sound);}
		else {print ("WARNING: Click sound is not attached to button '" + gameObject.name +"'");
		}
		switch (type) {
						case Button.Sounds:
							SoundsButton ();
								break;
						case Button.Music:
							MusicButton ();
								break;
						case Button.Play:
							PlayButton ();
								break;
						case Button.Settings:
							SettingsButton ();
								break;
						case Button.Menu:
							MenuButton ();
								break;
						case Button.Pause:
							PauseButton ();
								break;
						case Button.Resume:
							ResumeButton ();
								break;
						case Button.Restart:
							RestartButton ();
								break;
						case Button.Purchase:
							PurchaseButton ();
								break;
						case Button.CloseTrolleyUI:
							CloseTrolleyUIButton();
							break;
						case Button.Rate:
							RateButton ();
								break;
						case Button.SpeedUp:
							SpeedUpButton();
								break;
						case Button.SpeedDown:
							SpeedDownButton();
								break;
						case Button.GoToCheckOut:
							GoToCheckOutButton();
								break;
						case Button.MoreGames:
							MoreGamesButton();
								break;
						case Button.ChooseLanguage:
							ChooseLanguageButton();
							break;
						// Flag buttons still play the click sound but have no action here.
						case Button.Flag:
							break;
			case Button.Store:
				StoreButton();
				break;
			case Button.FirePatrol:
				FirePatrol ();
				break;
			case Button.HippoCar:
				HippoCar ();
				break;
			case Button.HippoMiniGames:
				HippoMinigames ();
				break;
			case Button.HippoCafe:
				HippoCafe ();
				break;
			case Button.HippoCarnival:
				HippoCarnival ();
				break;
			case Button.ThreePigs:
				ThreePigsButton ();
				break;
			case Button.Replay:
				ReplayButton ();
				break;
			case Button.WWW:
				OpenWWW ();
				break;

			
		}
	}

	public void OpenWWW()
	{
		string url = "http://www.jalnevan.example/";
		Application.OpenURL (url);
	}
	/// <summary>
	/// Without a SpriteRenderer, ButtonUp and ButtonDown do nothing and the button still works
	/// invisibly.
	/// </summary>
	public void ButtonDown(){
		if(button_renderer){
			if(radio){
				button_renderer.sprite = is_enabled? sprites[1] : sprites[3];
			}
			else{
				button_renderer.sprite = sprites[1];
			}
		}
	}
	
	/// <summary>
	/// Toggles without checking state, so this assumes the trolley UI is currently open.
	/// </summary>
	public void CloseTrolleyUIButton(){
		PlaygroundController.Instance.Trolley.toggleUI();
	}
	public void ButtonUp(){
		if(button_renderer){
			if(radio){
				button_renderer.sprite = is_enabled? sprites[0] : sprites[2];
			}
			else{
				button_renderer.sprite = sprites[0];
			}
		}
	}

    /// <summary>
    /// Claims focus on every touch down, so only this button's later move and up events can change
    /// its sprite or fire it.
    /// </summary>
    public override bool OnTouchDown(Vector2 point) {
            focus=true;
            InputManager.Instance.SetFocus(this.GetComponent<InputBase>());
            ButtonDown();
            return true;
    }
	
	public override bool OnTouchUp(Vector2 point) {
		if(focus){
			focus = false;
			InputManager.Instance.RemoveFocus(this.GetComponent<InputBase>());
			ButtonUp();
			// The point is tested on release, so dragging off the button and letting go cancels
			// the press.
			if(gameObject.GetComponent<Collider2D>().OverlapPoint(point)) OnButtonPress();
		}
		return true;
	}
	
	public override bool OnTouchMove(Vector2 point) {
		if(focus){
			// Dragging back onto the button while holding restores the pressed sprite, which tells
			// the user a release there will fire.
			if(gameObject.GetComponent<Collider2D>().OverlapPoint(point)) ButtonDown ();
			else ButtonUp();
		}
		return true;
	}
	
	/// <summary>
	/// Clears focus and restores the released sprite without firing, so a touch that leaves the
	/// button never triggers its action.
	/// </summary>
	public override bool OnTouchExit(Vector2 point) {
		 focus = false;		
		ButtonUp();
		return true;
	}
	

    /// <summary>
    /// Does the same collider handover to the flags as the language button's animation callback,
    /// but immediately and without the shrink.
    /// </summary>
    void mb()
    {
        GetComponent<Collider2D>().enabled = false;
        foreach (var o in MenuController.Instance.flags) o.GetComponent<Collider2D>().enabled = true;
    }
}
