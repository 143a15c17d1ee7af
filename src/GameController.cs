/*
 * Holds the game-wide controller that lives across scenes. Awake publishes it as Instance, builds
 * the input, game-data, user-data and highscore services, and applies the saved music setting.
 * Each scene's controller registers through a ReportController overload and then receives
 * GameUpdate every frame, after the real-time clock and both black screens have been advanced.
 * Scene changes go through SwitchScene, which can wait, stop music and pop up the loading layer
 * before loading the scene stored in the scene field. OnLevelWasLoaded hides that layer again and
 * resets the black screens.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {
	public enum eGameVersion { Full, InAppPurchase, Advertistiment, GoldenFreddyGame };
	public enum BlackScreenState
	{
	    FadeIn,
	    Static,
	    FadeOut
	}
	
	/// <summary>
	/// Set in Awake, so any code that uses Instance depends on this Awake having run first.
	/// </summary>
	private static GameController _instance = null;
	public static GameController Instance {
		get { return _instance; }
		private set { _instance = value; }
	}
	
	public GameObject LoadingLayer;
	public BlackScreen BlackScreenObject;
	public BlackScreen BlackScreenGlobalObject;

	public eGameVersion GameVersion = eGameVersion.InAppPurchase;
	/// <summary>
	/// Static copy of the inspector's GameVersion, taken in Awake and read by IsGameNotPurchased.
	/// </summary>
	public static eGameVersion GameType;

	public bool PromptEnterNick { get; set; }

	/// <summary>
	/// Holds the last controller passed to ReportController. Update calls its GameUpdate every
	/// frame, so each scene must register one before this Update runs.
	/// </summary>
	private IController currentController;

	// ID of the last level that will be available in trial and IAP versions
	public int lastFreeLevelID = 0;
	public int lastFreeLevelNumber = 0;

	private float timer = 0;
	
	/// <summary>
	/// Holds the scene the next LoadLevel opens. StartSwitchScene overwrites it and StopMusic reads
	/// it.
	/// </summary>
	private string scene = "SplashScreen";

	public MainMenuController MainMenuController {
		get;
		private set;
	}
	public SplashScreenController SplashScreenController {
		get;
		private set;
	}
	public LevelController LevelController {
		get;
		private set;
	}
	public LevelSelectController LevelSelectController {
		get;
		private set;
	}
	public HolidaySelectLevel HolidaySelectLevelController {
		get;
		private set;
	}
	public RankingController RankingController {
		get;
		private set;
	}
	public IAPController IAPController{
		get;
		private set;
	}
	public MusicPlayer MusicPlayer {
		get;
		private set;
	}
    public InputHelper InputHelper
    {
        get;
        private set;
    }
    public GameDataManager GameDataManager {
		get;
		private set;
	}
	public UserDataManager UserDataManager {
		get;
		private set;
	}

	public HighscoreService HighscoreService
	{
        get;
        private set;
	}

	GameObject ChristmasButton;

	void Awake() {
		Instance = this;

		GameType = GameVersion;

		// Needs an object named MusicPlayer that has a MusicPlayer component.
		MusicPlayer = GameObject.Find("MusicPlayer").GetComponent<MusicPlayer>();
		InputHelper = new InputHelper();
        InputHelper.Active = true;
        GameDataManager = new GameDataManager();
		// Game and user data are read here, before any scene controller can register and use them.
		GameDataManager.ReadData();
		
		UserDataManager = new UserDataManager();
		UserDataManager.Read();
		
		HighscoreService = new HighscoreService();

		if(UserDataManager.BackgroundMusic)
			MusicPlayer.Enabled = true;
		else
			MusicPlayer.Enabled = false;
	}

	
	void Start () {
		// The whole parent hierarchy is kept across scene loads, not only this object.
		DontDestroyOnLoad(transform.parent);
	}

	public void SendHighscore() {
		int totalPoints = UserDataManager.GetTotalPoints();
		string playerName = UserDataManager.PlayerName;
		// Sends the sum of all saved level points under the stored player name. The update is
		// asynchronous and nothing waits for it here.
		Instance.HighscoreService.UpdateScoreAsync(playerName, totalPoints);
	}
	
	void Update () {
		// Real time is advanced first so the black screens and the controller read this frame's
		// realDeltaTime.
		Utilities.UpdateRealTime();
		
		BlackScreenObject.LocalUpdate();
		BlackScreenGlobalObject.LocalUpdate();
		
		currentController.GameUpdate();
	}
	
	void LateUpdate () {

    }
	
	void OnLevelWasLoaded (int level) {
		// Scaling to zero with a time of 0 hides the loading layer as soon as the new scene is
		// loaded.
		iTween.ScaleTo(LoadingLayer, new Vector3(0, 0, 1), 0);

		BlackScreenObject.RestoreDefaults();
		BlackScreenGlobalObject.RestoreDefaults();
	}
	
	/// <summary>
	/// Each overload stores the controller in its own typed property and makes it the one updated
	/// every frame. The other typed properties keep whatever they last held.
	/// </summary>
	public void ReportController(MainMenuController controller) {
		MainMenuController = controller;
		currentController = controller;
	}
	public void ReportController(SplashScreenController controller) {
		SplashScreenController = controller;
		currentController = controller;
	}
	public void ReportController(LevelSelectController controller) {
		LevelSelectController = controller;
		currentController = controller;
	}
	public void ReportController(LevelController controller) {
		LevelController = controller;
		currentController = controller;
	}
	public void ReportController(RankingController controller) {
		RankingController = controller;
		currentController = controller;
	}
	public void ReportController(HolidaySelectLevel controller) {
		HolidaySelectLevelController = controller;
		currentController = controller;
	}
	
	#region SceneSwitching
	public void SwitchScene(string scene, bool showLoading) {
		StartSwitchScene(scene, showLoading);
	}
	
	/// <summary>
	/// Coroutine form that callers run with StartCoroutine. It waits waitTime seconds of real time,
	/// which ignores timeScale, then switches scenes. It shares the timer field with
	/// LoadLevel(float).
	/// </summary>
	public IEnumerator SwitchScene(string scene, bool showLoading, float waitTime) {
		timer = Time.realtimeSinceStartup + waitTime;
		
		while(Time.realtimeSinceStartup < timer) {
			yield return 0;
		}
		
		StartSwitchScene(scene, showLoading);
	}
	
	private void StartSwitchScene(string scene, bool showLoading) {
        Debug.Log("scene:" + scene);
        // A request for Ranking is redirected to MainMenu before it is stored.
        if (scene.Equals("Ranking"))
        {
            scene = "MainMenu";
        }
        this.scene = scene;
		
		// With loading shown, music may be stopped and the layer scales up over 0.5 s. The load
		// starts after 0.51 s, just after that animation ends.
		if(showLoading) {
			StopMusicTest(scene);
			iTween.ScaleTo(LoadingLayer, iTween.Hash("ignoretimescale", true, "x", 1, "y", 1, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
			
			StartCoroutine(LoadLevel(0.51f));
		}
		else {
			LoadLevel();
		}
	}
	
	/// <summary>
	/// When leaving a registered level for a Level scene, music stops only if the LevelData with ID
	/// levelId + 1 has different Music. If no such LevelData exists, music keeps playing. This
	/// holds whichever level is requested. Reloading the current level also stops music when it has
	/// an intro movie path. Leaving for any other scene always stops it.
	/// </summary>
	private void StopMusicTest(string scene) {
		if(currentController == LevelController && scene.Contains("Level") && !scene.Contains("LevelSelect")) {
			LevelData nextLevelData = GameDataManager.LevelDataList.Find(x => x.ID == LevelController.levelId + 1);

			if(nextLevelData != null && LevelController.levelData.Music != nextLevelData.Music)
				MusicPlayer.Stop(0f);
			
			if(scene == Application.loadedLevelName && LevelController.introMoviePath != string.Empty)
			{
				MusicPlayer.Stop(0f);
			}
		}
		else {
			MusicPlayer.Stop(0f);
		}
	}
	
	/// <summary>
	/// Same rule as StopMusicTest without the intro-movie case, tested against the stored scene
	/// field rather than a parameter.
	/// </summary>
	private void StopMusic() {
		if(currentController == LevelController && scene.Contains("Level") && !scene.Contains("LevelSelect")) {
			LevelData nextLevelData = GameDataManager.LevelDataList.Find(x => x.ID == LevelController.levelId + 1);
			
			if(nextLevelData != null && LevelController.levelData.Music != nextLevelData.Music)
				MusicPlayer.Stop(0f);
		}
		else {
			MusicPlayer.Stop(0f);
		}
	}
	
	public void LoadLevel() {
		// timeScale persists across scene loads, so it is reset to 1 before loading.
		Time.timeScale = 1;
		Application.LoadLevel(scene);
	}
	
	/// <summary>
	/// Counts real time, so the delayed load still finishes while timeScale is 0.
	/// </summary>
	private IEnumerator LoadLevel(float waitTime) {
		timer = Time.realtimeSinceStartup + waitTime;
		
		while(Time.realtimeSinceStartup < timer) {
			yield return 0;
		}
		
		Time.timeScale = 1;
		Application.LoadLevel(scene);
	}
	#endregion

    public void OpenFreddyFacebook()
    {
        PlayerPrefs.SetFloat("XmasLevelFb", 0.941122f);
        Application.OpenURL("https://www.facebook.com/ExampleGamePage/");
    }

    public void OpenFreddyWWW()
    {

    }

    public void OpenRate()
    {
        PlayerPrefs.SetFloat("XmasLevelRate", 0.221194f);
        AppsData.GoToAppRate((int)Games.ChalkBalls);
    }

    public void OpenMTFacebook()
    {
        Application.OpenURL("https://www.facebook.com/ExampleStudioGames/");
    }

    public void OpenRennonixWWW()
    {
        Application.OpenURL("http://www.studio.example/");
    }

    public void OpenMTTwitter()
    {
        Application.OpenURL("https://twitter.com/ExampleStudio");
    }

	public void OpenMTYouTube()
	{
		Application.OpenURL("https://www.youtube.com/channel/YOUTUBE_CHANNEL_ID");
	}

    public void OpenShareTwitter()
    {
        Application.OpenURL("https://twitter.com/intent/tweet?url=https://www.facebook.com/pages/ExampleGamePage/000000000000000");
    }

    public void OpenShareFacebook()
    {
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=https://www.facebook.com/pages/ExampleGamePage/000000000000000");
    }

    /// <summary>
    /// True only when the stored FullVersion value is not the purchase marker, the current level is
    /// the last free one and the build type is InAppPurchase. It reads Instance.LevelController, so
    /// a level controller must have registered.
    /// </summary>
    public static bool IsGameNotPurchased() {
        Debug.Log(Instance.LevelController.levelId + " : " + Instance.lastFreeLevelID);
        return PlayerPrefs.GetFloat("FullVersion") != 0.5241f && Instance.LevelController.levelId == Instance.lastFreeLevelID && GameType== eGameVersion.InAppPurchase;
	}

    internal static bool IsGamePurchased()
    {
        // Only an exact match with the marker counts as purchased. A missing key reads as 0, so it
        // reports not purchased.
        return PlayerPrefs.GetFloat("FullVersion") == 0.5241f;
    }
}
