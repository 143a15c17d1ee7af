/*
 * Drives the main menu as a small state machine that tweens the logo and buttons in and out with
 * iTween. Start registers with GameController, attaches the click handlers, animates the logo and
 * buttons in with staggered delays and starts the music. Click handlers and the Escape check in
 * GameUpdate call ChangeState. ChangeState reads currentState to decide which sub-layer (More,
 * Settings or the MT games credits) to tween away before tweening in the new one, then stores the
 * new state. Hide is a transient state: the play, Christmas and rating handlers enter it to clear
 * the screen before starting a scene switch coroutine.
 */
using UnityEngine;
using GameType = GameController.eGameVersion;

public class MainMenuController : MonoBehaviour, IController {
	/// <summary>
	/// Shown when the Christmas button's stored-value check fails, and hidden quickly whenever the
	/// menu enters Hide or MTGames.
	/// </summary>
	public RateAndLikeWindowScript tutorialWindow;
	public RateAndLikeWindowScript remindWindow;
	public string backgroundMusic;
	
	public UIButton PlayButton;
	public UIButton PlayChristmasButton;
	public UIButton SettingsButton;
	public UIButton MTGamesButton;
	public UIButton RatingButton;
	public UIButton MoreButton;
	/// <summary>
	/// Two overlaid sprites on the More button; ChangeState swaps their alpha between 1 and 0 so
	/// only one shows, marking whether the More layer is open.
	/// </summary>
	public OTSprite MoreButtonShowSprite, MoreButtonHideSprite;
	public UIButton MoreShareButton;
	public UIButton MoreShareRateButton;
	public UIButton SoundButton, OrientationButton;
	/// <summary>
	/// Same alpha swap as the More sprites, kept in step with MusicPlayer.Enabled by the settings
	/// layer and the sound button.
	/// </summary>
	public OTSprite SoungOnSprite, SoundOffSprite;
	public UIButton BackButton;
	public UIButton MTFacebookButton, MTTwitterButton, MTYouTubeButton, MTWWWButton;
	public GameObject MTGamesLogoHorizontal, MTGamesCreditsText;
	public GameObject FreddyLogo;

	private GameObject currentLayer;
	
	/// <summary>
	/// Hide is entered only right before a scene switch; the other values mark which layer is open.
	/// The field defaults to Main, the first value, so the menu starts in Main without an
	/// assignment.
	/// </summary>
	enum State {Main, More, Settings, MTGames, Hide};
	State currentState;

	/// <summary>
	/// Decides whether the settings layer lays out a second button; Start sets it false and nothing
	/// else here changes it, so only the sound button appears.
	/// </summary>
	bool showOrientationButton;

	/// <summary>
	/// Escape closes the MT games layer back to Main; from any other state, including More or
	/// Settings, it quits the application.
	/// </summary>
	public void GameUpdate(){		
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(currentState == State.MTGames) ChangeState(State.Main);
			else Application.Quit();
		}
	}
	
	// Use this for initialization
	void Start () {
		GameController.Instance.ReportController(this);
		
		// set show button
		showOrientationButton = false;

		PrepareButtons();

		// store chapter reached, for now there are now extra parts, so it is the only one
		if(GameController.GameType == GameType.GoldenFreddyGame)
		{
			// Only the GoldenFreddyGame version records chapter 5 and saves it at once; other
			// versions leave the stored chapter untouched.
			GameController.Instance.UserDataManager.ChapterReached = 5;
			GameController.Instance.UserDataManager.Save();
		}

		// Intro stagger: the logo moves over 0.5 s and both play buttons grow after 0.4 s. The
		// More, Rating, Settings and MT games buttons then rise at 0.4, 0.6, 0.8 and 1.0 s, each
		// move taking 0.4 s.
		ToggleLogo(true, 0.0f, 0.5f);
		TogglePlayButton(true, 0.4f, 0.4f);
		TogglePlayChristmasButton(true, 0.4f, 0.4f);
		ToggleButton(MoreButton, true, 0.4f);
		ToggleButton(RatingButton, true, 0.6f);
		ToggleButton(SettingsButton, true, 0.8f);
		ToggleButton(MTGamesButton, true, 1.0f);

		GameController.Instance.MusicPlayer.Play(backgroundMusic);
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Every branch compares against currentState, which still holds the state being left until the
	/// last line, so the old layer is tweened out before the new one is tweened in. Entering Main
	/// from Main only reassigns the state.
	/// </summary>
	private void ChangeState(State newState)
	{
		// Hide clears everything: the open sub-layer, the tutorial window, the logo and all main
		// buttons, with button delays stepping by 0.1 s.
		if(newState == State.Hide)
		{
			if(currentState == State.More)
			{
				HideMoreLayer();
			}
			else if(currentState == State.Settings)
			{
				HideSettingsLayer();
			}

			tutorialWindow.HideFast();
			ToggleLogo(false, 0.0f, 0.5f);
			TogglePlayButton(false, 0.0f, 0.4f);
			TogglePlayChristmasButton(false, 0.0f, 0.4f);
			ToggleButton(MoreButton, false, 0.0f);
			ToggleButton(RatingButton, false, 0.1f);
			ToggleButton(SettingsButton, false, 0.2f);
			ToggleButton(MTGamesButton, false, 0.3f);
		}
		else if(newState == State.More)
		{
			// hide settings
			if(currentState == State.Settings)
			{
				HideSettingsLayer();
			}

			// change more button sprites
			MoreButtonHideSprite.alpha = 1.0f;
			MoreButtonShowSprite.alpha = 0.0f;

			ShowMoreLayer();
		}
		else if(newState == State.Main)
		{
			// check what need to hide
			if(currentState == State.More)
			{
				MoreButtonShowSprite.alpha = 1.0f;
				MoreButtonHideSprite.alpha = 0.0f;

				HideMoreLayer();
			}
			else if(currentState == State.Settings)
			{
				HideSettingsLayer();
			}
			else if(currentState == State.MTGames)
			{
				// Only a return from MTGames needs the logo and main buttons shown again, since
				// MTGames is the only non-Hide state that moves them away.
				HideMTGamesLayer();
				ToggleLogo(true, 0.2f, 0.5f);
				TogglePlayButton(true, 0.4f, 0.4f);
				TogglePlayChristmasButton(true, 0.4f, 0.4f);
				ToggleButton(MoreButton, true, 0.4f);
				ToggleButton(RatingButton, true, 0.6f);
				ToggleButton(SettingsButton, true, 0.8f);
				ToggleButton(MTGamesButton, true, 1.0f);
			}
		}
		else if(newState == State.Settings)
		{
			// check what need to hide
			if(currentState == State.More)
			{
				MoreButtonShowSprite.alpha = 1.0f;
				MoreButtonHideSprite.alpha = 0.0f;
		
				HideMoreLayer();
			}

			ShowSettingsLayer();
		}
		else if(newState == State.MTGames)
		{
			// check what need to hide
			if(currentState == State.More)
			{
				MoreButtonShowSprite.alpha = 1.0f;
				MoreButtonHideSprite.alpha = 0.0f;

				HideMoreLayer();
			}
			else if(currentState == State.Settings)
			{
				HideSettingsLayer();
			}

			// MTGames clears the main screen faster than Hide, with 0.2 s logo and play tweens and
			// button delays of at most 0.1 s. The credits layer itself waits 0.4 s before
			// appearing.
			tutorialWindow.HideFast();
			
			ToggleLogo(false, 0.0f, 0.2f);
			TogglePlayButton(false, 0.0f, 0.2f);
			TogglePlayChristmasButton(false, 0.0f, 0.2f);
			ToggleButton(MoreButton, false, 0.0f);
			ToggleButton(RatingButton, false, 0.03f);
			ToggleButton(SettingsButton, false, 0.06f);
			ToggleButton(MTGamesButton, false, 0.1f);
			ShowMTGamesLayer();
		}
		currentState = newState;
	}
	
	private void HideMoreLayer()
	{
		// Collapses the share and rate buttons by moving them down to the main row at y -580 and
		// shrinking them to zero, both after 0.05 s.
		iTween.MoveTo(MoreShareButton.gameObject, iTween.Hash("y", -580.0f, "delay", 0.05f, "time", 0.2f, "easetype", iTween.EaseType.easeInSine));
		iTween.ScaleTo(MoreShareButton.gameObject, iTween.Hash("x", 0, "y", 0, "delay", 0.05f, "time", 0.2f, "easetype", iTween.EaseType.easeInSine));

		iTween.MoveTo(MoreShareRateButton.gameObject, iTween.Hash("y", -580.0f, "delay", 0.05f, "time", 0.2f, "easetype", iTween.EaseType.easeInSine));
		iTween.ScaleTo(MoreShareRateButton.gameObject, iTween.Hash("x", 0, "y", 0, "delay", 0.05f, "time", 0.2f, "easetype", iTween.EaseType.easeInSine));
	}
	
	private void ShowMoreLayer()
	{
		// Opens the More layer as a column above the main row: share rises to y -260 and rate to y
		// -420 while growing back to full scale.
		iTween.MoveTo(MoreShareButton.gameObject, iTween.Hash("y", -260.0f, "delay", 0.05f, "time", 0.2f, "easetype", iTween.EaseType.easeOutSine));
		iTween.ScaleTo(MoreShareButton.gameObject, iTween.Hash("x", 1, "y", 1, "delay", 0.05f, "time", 0.2f, "easetype", iTween.EaseType.easeOutSine));

		iTween.MoveTo(MoreShareRateButton.gameObject, iTween.Hash("y", -420.0f, "delay", 0.05f, "time", 0.2f, "easetype", iTween.EaseType.easeOutSine));
		iTween.ScaleTo(MoreShareRateButton.gameObject, iTween.Hash("x", 1, "y", 1, "delay", 0.05f, "time", 0.2f, "easetype", iTween.EaseType.easeOutSine));
	}

	private void ShowSettingsLayer()
	{
		// Centres the settings buttons on the Settings button's x. With one button the offset is
		// (0 × 200) / -2 = 0, so sound sits directly above Settings. With two it is -100, putting
		// sound at x - 100 and orientation at x + 100.
		int numberOfButtons = 1;
		int buttonCounter = 0;
		if(showOrientationButton) numberOfButtons++;

		float buttonWidth = 200.0f;
		float basePositionOffset = ((numberOfButtons - 1) * buttonWidth) / -2.0f;

		// always show sounds
		iTween.MoveTo(SoundButton.gameObject, iTween.Hash("x", SettingsButton.transform.position.x + basePositionOffset + buttonWidth * buttonCounter, "y", -420.0f, "time", 0.2f, "easetype", iTween.EaseType.easeOutSine));
		iTween.ScaleTo(SoundButton.gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "easetype", iTween.EaseType.easeOutSine));
		buttonCounter++;

		// Reasserts the current music state: writes the same Enabled value back and mirrors it
		// into UserDataManager.SoundEffects and the sprites, so the button face matches the
		// setting each time the layer opens.
		if(GameController.Instance.MusicPlayer.Enabled)
		{
			SoungOnSprite.alpha = 1.0f;
			SoundOffSprite.alpha = 0.0f;
			GameController.Instance.UserDataManager.SoundEffects = true;
			GameController.Instance.MusicPlayer.Enabled = true;
		}
		else
		{
			SoundOffSprite.alpha = 1.0f;
			SoungOnSprite.alpha = 0.0f;
			GameController.Instance.UserDataManager.SoundEffects = false;
			GameController.Instance.MusicPlayer.Enabled = false;
		}

		if(showOrientationButton)
		{
			iTween.MoveTo(OrientationButton.gameObject, iTween.Hash("x", SettingsButton.transform.position.x + basePositionOffset +  buttonWidth * buttonCounter, "y", -420.0f, "time", 0.2f, "easetype", iTween.EaseType.easeOutSine));
			iTween.ScaleTo(OrientationButton.gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "easetype", iTween.EaseType.easeOutSine));
			buttonCounter++;
		}
	}

	private void HideSettingsLayer()
	{
		float moveDelayTime = 0.0f;
		// Pulls the sound button back to the Settings button's x and down to y -580 while
		// shrinking it, the reverse of ShowSettingsLayer.
		iTween.MoveTo(SoundButton.gameObject, iTween.Hash("x", SettingsButton.transform.position.x, "y", -580.0f, "time", 0.2f, "easetype", iTween.EaseType.easeInSine));
		iTween.ScaleTo(SoundButton.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.2f, "easetype", iTween.EaseType.easeInSine));

		if(showOrientationButton)
		{		
			// The orientation button, when shown, follows 0.05 s later.
			moveDelayTime += 0.05f;
			iTween.MoveTo(OrientationButton.gameObject, iTween.Hash("x", SettingsButton.transform.position.x, "y", -580.0f, "delay", moveDelayTime, "time", 0.2f, "easetype", iTween.EaseType.easeInSine));
			iTween.ScaleTo(OrientationButton.gameObject, iTween.Hash("x", 0, "y", 0, "delay", moveDelayTime, "time", 0.2f, "easetype", iTween.EaseType.easeInSine));
		}	
	}
	
	private void ShowMTGamesLayer()
	{
		float logoDelayTime = 0.4f;
		// The back button drops to y 625, and the logo and credits grow after 0.4 s, while
		// ChangeState is still clearing the main screen.
		iTween.MoveTo(BackButton.gameObject, iTween.Hash("y", 625.0f, "delay", 0.4f, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
		
		iTween.ScaleTo(MTGamesLogoHorizontal, iTween.Hash("x", 1, "y", 1, "delay", logoDelayTime, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
		iTween.ScaleTo(MTGamesCreditsText, iTween.Hash("x", 1, "y", 1, "delay", logoDelayTime, "time", 0.6f, "easetype", iTween.EaseType.easeOutBack));

		float buttonDelayTime = 0.05f;
		// Social buttons pop in after the logo in 0.05 s steps: WWW and Facebook at 0.45 s,
		// Twitter at 0.5 s and YouTube at 0.55 s.
		iTween.ScaleTo(MTWWWButton.gameObject, iTween.Hash("x", 1, "y", 1, "delay", logoDelayTime + buttonDelayTime, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack));
		iTween.ScaleTo(MTFacebookButton.gameObject, iTween.Hash("x", 1, "y", 1, "delay", logoDelayTime + buttonDelayTime, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack));	
		iTween.ScaleTo(MTTwitterButton.gameObject, iTween.Hash("x", 1, "y", 1, "delay", logoDelayTime + buttonDelayTime * 2.0f, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack));
		iTween.ScaleTo(MTYouTubeButton.gameObject, iTween.Hash("x", 1, "y", 1, "delay", logoDelayTime + buttonDelayTime * 3.0f, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack));
	}
	
	private void HideMTGamesLayer()
	{
		// Mirrors ShowMTGamesLayer with a 0.1 s base delay. The back button rises to y 725, and
		// the logo, credits and social buttons shrink to zero, the social ones at 0.15, 0.15, 0.2
		// and 0.25 s.
		float logoDelayTime = 0.1f;
		iTween.MoveTo(BackButton.gameObject, iTween.Hash("y", 725.0f, "delay", 0.1f, "time", 0.4f, "easetype", iTween.EaseType.easeInBack));
		
		iTween.ScaleTo(MTGamesLogoHorizontal, iTween.Hash("x", 0, "y", 0, "delay", logoDelayTime, "time", 0.2f, "easetype", iTween.EaseType.easeInBack));
		iTween.ScaleTo(MTGamesCreditsText, iTween.Hash("x", 0, "y", 0, "delay", logoDelayTime, "time", 0.4f, "easetype", iTween.EaseType.easeInBack));

		float buttonDelayTime = 0.05f;
		iTween.ScaleTo(MTWWWButton.gameObject, iTween.Hash("x", 0, "y", 0, "delay", logoDelayTime + buttonDelayTime, "time", 0.2f, "easetype", iTween.EaseType.easeInBack));
		iTween.ScaleTo(MTFacebookButton.gameObject, iTween.Hash("x", 0, "y", 0, "delay", logoDelayTime + buttonDelayTime, "time", 0.2f, "easetype", iTween.EaseType.easeInBack));	
		iTween.ScaleTo(MTTwitterButton.gameObject, iTween.Hash("x", 0, "y", 0, "delay", logoDelayTime + buttonDelayTime * 2.0f, "time", 0.2f, "easetype", iTween.EaseType.easeInBack));
		iTween.ScaleTo(MTYouTubeButton.gameObject, iTween.Hash("x", 0, "y", 0, "delay", logoDelayTime + buttonDelayTime * 3.0f, "time", 0.2f, "easetype", iTween.EaseType.easeInBack));
	}

	/// <summary>
	/// Slides the logo between y 395 when shown and y 940 when hidden, with x pinned to 0.
	/// easeOutBack overshoots on the way in; easeInBack pulls back before leaving.
	/// </summary>
	private void ToggleLogo(bool show, float delayTime, float time)
	{
		if(show)
		{
			iTween.MoveTo(FreddyLogo, iTween.Hash("x", 0.0f, "y", 395.0f, "delay", delayTime, "time", time, "easetype", iTween.EaseType.easeOutBack));	
		}
		else
		{
			iTween.MoveTo(FreddyLogo, iTween.Hash("x", 0.0f, "y", 940.0f, "delay", delayTime, "time", time, "easetype", iTween.EaseType.easeInBack));		
		}
	}

	private void TogglePlayButton(bool show, float delayTime, float time)
	{
		if(show)
		{
			// iTween calls StartPlayButtonEffect by name on this object when the grow finishes, so
			// renaming that method breaks the pulse without a compile error. The pulse starts only
			// after a show, never after a hide.
			iTween.ScaleTo(PlayButton.gameObject, iTween.Hash("x", 1, "y", 1, "delay", delayTime, "time", time, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "StartPlayButtonEffect", "oncompletetarget", gameObject));		
		}
		else
		{
			iTween.ScaleTo(PlayButton.gameObject, iTween.Hash("x", 0, "y", 0, "delay", delayTime, "time", time, "easetype", iTween.EaseType.easeInBack));		
		}
	}

	private void TogglePlayChristmasButton(bool show, float delayTime, float time)
	{
		if(show)
		{
			// Same as TogglePlayButton, but for the Christmas button, ending in its own pulse
			// method named in oncomplete.
			iTween.ScaleTo(PlayChristmasButton.gameObject, iTween.Hash("x", 1, "y", 1, "delay", delayTime, "time", time, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "StartPlayChristmasButtonEffect", "oncompletetarget", gameObject));		
		}
		else
		{
			iTween.ScaleTo(PlayChristmasButton.gameObject, iTween.Hash("x", 0, "y", 0, "delay", delayTime, "time", time, "easetype", iTween.EaseType.easeInBack));		
		}
	}

	private void StartPlayButtonEffect()
	{
		OTDebug.Message("StartPlayButtonEffect");
		// Loops forever, ping-ponging the scale between 1 and 1.1 with each leg lasting 1 s, under
		// the tween name playEffect.
		iTween.ScaleTo(PlayButton.gameObject, iTween.Hash("name", "playEffect", "x", 1.1, "y", 1.1, "time", 1.0f, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong));		
	}	

	private void StartPlayChristmasButtonEffect()
	{
		OTDebug.Message("StartPlayChristmasEffect");
		// Same pulse as the play button, but quicker, at 0.7 s per leg.
		iTween.ScaleTo(PlayChristmasButton.gameObject, iTween.Hash("name", "playEffect", "x", 1.1, "y", 1.1, "time", 0.7f, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong));		
	}	
	
	/// <summary>
	/// Main row buttons sit at y -580 when shown and y -780 when hidden; only the delay varies per
	/// call, and the 0.4 s duration is fixed.
	/// </summary>
	private void ToggleButton(UIButton button, bool show, float delayTime)
	{
		if(show)
		{
			iTween.MoveTo(button.gameObject, iTween.Hash("y", -580.0f, "delay", delayTime, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
		}
		else
		{
			iTween.MoveTo(button.gameObject, iTween.Hash("y", -780.0f, "delay", delayTime, "time", 0.4f, "easetype", iTween.EaseType.easeInBack));
		}
	}

	private void PrepareButtons()
	{
		PlayChristmasButton.onClickButton += new GameObjectDelegate(PlayChristmasButton_onClickButton);

		PlayButton.onClickButton += new GameObjectDelegate(playButton_onClickButton);
		RatingButton.onClickButton += new GameObjectDelegate(RatingButton_onClickButton);
		SettingsButton.onClickButton += new GameObjectDelegate(SettingsButton_onClickButton);
		MoreButton.onClickButton += new GameObjectDelegate(MoreButton_onClickButton);
		MTGamesButton.onClickButton += new GameObjectDelegate(MTGamesButton_onClickButton);
		// The share button in the More layer calls GameController.Instance.OpenFreddyFacebook
		// through this handler.
		MoreShareButton.onClickButton += new GameObjectDelegate(FreddyFacebookButton_onClickButton);
		MoreShareRateButton.onClickButton += new GameObjectDelegate(MoreRateButton_onClickButton);
		SoundButton.onClickButton += new GameObjectDelegate(SoundButton_onClickButton);
		BackButton.onClickButton += new GameObjectDelegate(BackButton_onClickButton);

		MTWWWButton.onClickButton += new GameObjectDelegate(MTWWWButton_onClickButton);	
		MTFacebookButton.onClickButton += new GameObjectDelegate(MTFacebookButton_onClickButton);	
		MTTwitterButton.onClickButton += new GameObjectDelegate(MTTwitterButton_onClickButton);	
		MTYouTubeButton.onClickButton += new GameObjectDelegate(MTYouTubeButton_onClickButton);	
	}

	private void PlayChristmasButton_onClickButton(GameObject sender)
	{
		// Both values default to 0 when absent, so a fresh install fails the check. Only when both
		// stored floats exactly equal the constants does the menu clear and load the Christmas
		// scene; otherwise the tutorial window opens.
		float curFloat = PlayerPrefs.GetFloat("XmasLevelRate", 0.0f);
		float curFb = PlayerPrefs.GetFloat("XmasLevelFb", 0.0f);

		if(curFloat == 0.221194f && curFb == 0.941122f)
		{
			ChangeState(State.Hide);
			StartCoroutine(GameController.Instance.SwitchScene("Christmas", false, 0.7f));		
		}
		else
		{
			tutorialWindow.Show();
		}
	}

	private void MTYouTubeButton_onClickButton(GameObject sender)
	{
		GameController.Instance.OpenMTYouTube();	
	}

	private void MTTwitterButton_onClickButton(GameObject sender)
	{
		GameController.Instance.OpenMTTwitter();	
	}

	private void MTFacebookButton_onClickButton(GameObject sender)
	{
		GameController.Instance.OpenMTFacebook();	
	}

	private void MTWWWButton_onClickButton(GameObject sender)
	{
		GameController.Instance.OpenRennonixWWW();	
	}

	private void FreddyFacebookButton_onClickButton(GameObject sender)
	{
		GameController.Instance.OpenFreddyFacebook();	
	}

	private void BackButton_onClickButton(GameObject sender)
	{
		// Returns from the MT games layer to Main, which brings the logo and main buttons back.
		ChangeState(State.Main);
	}

	private void MoreButton_onClickButton(GameObject sender)
	{
		// Acts as a toggle: clicking More while its layer is open returns to Main. The Settings
		// handler below works the same way.
		if(currentState == State.More)
		{
			ChangeState(State.Main);
		}
		else
		{
			ChangeState(State.More);
		}
	}

	private void SettingsButton_onClickButton(GameObject sender)
	{
		if(currentState == State.Settings)
		{
			ChangeState(State.Main);
		}
		else
		{
			ChangeState(State.Settings);
		}
	}

	private void RatingButton_onClickButton(GameObject sender)
	{
		// Hide's tweens finish by 0.7 s (the MT games button's 0.3 s delay plus its 0.4 s move),
		// the same value passed to SwitchScene here.
		ChangeState(State.Hide);
		StartCoroutine(GameController.Instance.SwitchScene("Ranking", false, 0.7f));		
	}

	private void MTGamesButton_onClickButton(GameObject sender)
	{
		ChangeState(State.MTGames);
	}
	
	private void playButton_onClickButton(GameObject sender)
	{
		// Same clear-then-switch pattern as the rating button, leading to LevelSelect.
		ChangeState(State.Hide);
		StartCoroutine(GameController.Instance.SwitchScene("LevelSelect", false, 0.7f));		
	}
	
	private void MoreShareButton_onClickButton(GameObject sender)
	{
	}

	private void MoreRateButton_onClickButton(GameObject sender)
	{
		GameController.Instance.OpenRate();
	}

	private void SoundButton_onClickButton(GameObject sender)
	{
		// Sets the sprites, UserDataManager.SoundEffects and MusicPlayer.Enabled from the inverse
		// of the current Enabled value, so all three flip together.
		if(GameController.Instance.MusicPlayer.Enabled)
		{
			SoundOffSprite.alpha = 1.0f;
			SoungOnSprite.alpha = 0.0f;
			GameController.Instance.UserDataManager.SoundEffects = false;
			GameController.Instance.MusicPlayer.Enabled = false;
		}
		else
		{
			SoungOnSprite.alpha = 1.0f;
			SoundOffSprite.alpha = 0.0f;
			GameController.Instance.UserDataManager.SoundEffects = true;
			GameController.Instance.MusicPlayer.Enabled = true;
		}
	}
	
}
