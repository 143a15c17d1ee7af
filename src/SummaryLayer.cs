/*
 * Runs the end-of-level summary panel. Show reads the result from LevelController, derives medal
 * thresholds, saves a first or better score, and sends the highscore and analytics design events.
 * It then sets up the Next button and starts a timed sequence. The owner must call LocalUpdate
 * each frame after that: it slides the panel in, counts the score up and reveals a score ball as
 * each threshold is reached. ChangeState plays the animation tied to each state entered. The
 * button handlers choose the next scene, record chapter progress and move to End, which slides the
 * panel away.
 */
using UnityEngine;
using System;

public class SummaryLayer : MonoBehaviour {
    public ScoreBall scoreBall1;
    public ScoreBall scoreBall2;
    public ScoreBall scoreBall3;
	public OTTextSprite summaryText;
	public OTTextSprite finalScoreText;
	public GameObject highscoreGO;
	public UIButton replayButton;
	public UIButton levelSelectButton;
	public UIButton nextButton;
	public UIButton buyFullVersionButton;
	public UIButton watchVideoAdsButton;

	private static readonly string summaryTextWin = "Well done!";
    private static readonly string summaryTextLose = "Fail!";
	/// <summary>
	/// Durations in real seconds: the wait before sliding in, the slide itself, and the time to
	/// count from 0 to totalPointsMax.
	/// </summary>
	private static readonly float slideDelay = 1.0f;
	private static readonly float slideTime = 1.0f;
	private static readonly float countingTime = 3.0f;

	public enum State {
		Init,
		ShowDelay,
		Showing,
		CountingPoints,
		CountingDone,
		End
	}

	/// <summary>
	/// Stays Init until Show. LocalUpdate acts only in ShowDelay, Showing and CountingPoints, so
	/// CountingDone and End are resting states.
	/// </summary>
	private State currentState = State.Init;
	private float timer = 0;
	/// <summary>
	/// The displayed score, kept as a float so small per-frame increments add up.
	/// </summary>
	private float currentPoints;
	private float pointsPerSecond;
	private int totalPointsMax;
	private int totalPointsEarned;
	/// <summary>
	/// Stays 0 on a first play, so any passing positive score there raises the highscore badge in
	/// ChangeState.
	/// </summary>
	private int scoreToBeat;
	private int bronzeThreshold;
	private int silverThreshold;
	private int goldThreshold;

	private InterstitialAds interstitialAd;
    private VideoRewardAds videoRewardAd;

    private BannerAds bannerAd = new BannerAds();
	
	void Start() {
        interstitialAd = new InterstitialAds();
        // Null when no VideoRewardAds component is attached; Show checks for that.
        videoRewardAd = GetComponent<VideoRewardAds>();
		
		replayButton.onClickButton += replayButton_onClickButton;
		levelSelectButton.onClickButton += MenuButton_onClickButton;
		nextButton.onClickButton += NextButton_onClickButton;
		// The buy button is optional and is wired only when assigned.
		if(buyFullVersionButton != null) buyFullVersionButton.onClickButton += BuyFullVersionButton_onClickButton;
	}

	public void VideoRewardAd_OnAdRewarded() {
        UnityEngine.Debug.Log("Reward video summarylayer Test");

        UnityEngine.Debug.Log(DateTime.Now);
		RewardForWatchingVideo();
	}

	/// <summary>
	/// After a reward this hides the video button, re-evaluates Next and restarts the ad's timer.
	/// </summary>
	void RewardForWatchingVideo() {
		watchVideoAdsButton.gameObject.SetActive(false);
        Debug.Log("Set false");
		UpdateNextButton();
        Debug.Log("UpdateNext");
		videoRewardAd.SetNewTimer();
	}
	
    void WatchVideoAdsButton_onClickButton(GameObject sender)
    {
        videoRewardAd.ShowRewardVideoAd();
    }

	void BuyFullVersionButton_onClickButton(GameObject sender) {
		PurchaseStoreController.BuyProductID(PurchaseStoreController.inAppFullVersionID);
	}
	
	void replayButton_onClickButton(GameObject sender) {
		// Reloads the current scene after 0.5 real seconds and slides the panel away at once.
		StartCoroutine(GameController.Instance.SwitchScene(Application.loadedLevelName, true, 0.5f));
		ChangeState(State.End);
	}
	
	void MenuButton_onClickButton(GameObject sender) {
        Debug.Log(Application.loadedLevelName);
        // The three levels listed return to the Christmas scene; every other level returns to
        // LevelSelect.
        if (Application.loadedLevelName == "Level901" || Application.loadedLevelName == "Level902" || Application.loadedLevelName == "Level903")
        {
            StartCoroutine(GameController.Instance.SwitchScene("Christmas", true, 0.3f));
            ChangeState(State.End);
        }
        else
        {
            StartCoroutine(GameController.Instance.SwitchScene("LevelSelect", true, 0.3f));
            ChangeState(State.End);
        }
	}
	
	void NextButton_onClickButton(GameObject sender) {
        OnNorm();
	}

	void OnTrial()
	{
	}

	void OnIAP()
	{
		// Picks the next ID. The last free level maps to 1004, level 127 to 1012, and any other
		// level to levelId + 1, e.g. 40 gives 41. If the last free level is 127 itself, 1012 wins
		// because it is assigned second.
		int nextLevelId = 0;
		
		if (GameController.Instance.LevelController.levelId == GameController.Instance.lastFreeLevelID)
		{
			nextLevelId = 1004;
		}
  
        if (GameController.Instance.LevelController.levelId == 127)
        {
            nextLevelId = 1012;
        }
		else if(GameController.Instance.LevelController.levelId != GameController.Instance.lastFreeLevelID && GameController.Instance.LevelController.levelId != 127)
		{
			nextLevelId = GameController.Instance.LevelController.levelId + 1;
		}

		// With no LevelData for that ID, the nick prompt is flagged and Ranking is requested,
		// which StartSwitchScene turns into MainMenu.
		LevelData nextLevelData = GameController.Instance.GameDataManager.LevelDataList.Find(x => x.ID == nextLevelId);

		if (nextLevelData != null)
		{
			StartCoroutine(GameController.Instance.SwitchScene("Level" + nextLevelId, true, 0.5f));
		}
		else
		{
			GameController.Instance.PromptEnterNick = true;
			StartCoroutine(GameController.Instance.SwitchScene("Ranking", true, 0.5f));
		}

        // ChapterReached is raised only when the next level is a chapter's first level, and never
        // lowered; the value is saved whether or not the scene exists.
        if (nextLevelId == 119)
        {
            GameController.Instance.UserDataManager.ChapterReached = Math.Max(GameController.Instance.UserDataManager.ChapterReached, 2);
        }
        if (nextLevelId == 137)
        {
            GameController.Instance.UserDataManager.ChapterReached = Math.Max(GameController.Instance.UserDataManager.ChapterReached, 4);
        }
		GameController.Instance.UserDataManager.Save();
		
		ChangeState(State.End);
	}
	
	/// <summary>
	/// Next-level handler: levelId + 1, or LevelSelect when no LevelData has that ID. Entering
	/// levels 110, 119, 128 or 137 raises ChapterReached to at least 1, 2, 3 or 4.
	/// </summary>
	void OnNorm()
	{
		int nextLevelId = GameController.Instance.LevelController.levelId + 1;
		
		LevelData nextLevelData = GameController.Instance.GameDataManager.LevelDataList.Find(x => x.ID == nextLevelId);

		if (nextLevelData != null)
		{
            
			// SwitchScene waits 0.5 s as a coroutine, so the save and the state change below run
			// before the scene loads.
			StartCoroutine(GameController.Instance.SwitchScene("Level" + nextLevelId, true, 0.5f));
		}
		else
		{
			GameController.Instance.PromptEnterNick = true;
			StartCoroutine(GameController.Instance.SwitchScene("LevelSelect", true, 0.5f));
		}
        
        // Math.Max keeps progress from dropping when an earlier chapter's opening level is played
        // again. For example, with 3 stored, entering 119 keeps 3.
        if (nextLevelId == 110)
        {
            GameController.Instance.UserDataManager.ChapterReached = Math.Max(GameController.Instance.UserDataManager.ChapterReached, 1);
        }
        if (nextLevelId == 119)
        {
            GameController.Instance.UserDataManager.ChapterReached = Math.Max(GameController.Instance.UserDataManager.ChapterReached, 2);
        }
		if (nextLevelId == 128) { GameController.Instance.UserDataManager.ChapterReached = Math.Max(GameController.Instance.UserDataManager.ChapterReached, 3); }
		if (nextLevelId == 137)
		{
			GameController.Instance.UserDataManager.ChapterReached = Math.Max(GameController.Instance.UserDataManager.ChapterReached, 4);
		}
        GameController.Instance.UserDataManager.Save();
		
		ChangeState(State.End);
	}
	
	void Hide() {
		// Slides up to y 1300 in real time and hides the banner.
		iTween.MoveTo(gameObject, iTween.Hash("ignoretimescale", true, "y", 1300f, "time", 0.8f, "easetype", iTween.EaseType.easeInQuint));
		bannerAd.HideBannerAds();
	}
	
	public void Show() {
		// Needs a registered LevelController whose point totals for this run are already final.
		LevelData levelData = GameController.Instance.LevelController.levelData;
		totalPointsMax = GameController.Instance.LevelController.totalPointsMax;
		totalPointsEarned = GameController.Instance.LevelController.totalPointsEarned;
		
		// Thresholds are percentages of the maximum, truncated to int. For example, MinBronze 50
		// with totalPointsMax 1000 gives 500, and MinGold 95 with 999 gives 949.
		bronzeThreshold = (int)(levelData.MinBronze / 100f * totalPointsMax);
		silverThreshold = (int)(levelData.MinSilver / 100f * totalPointsMax);
		goldThreshold = (int)(levelData.MinGold / 100f * totalPointsMax);
        Debug.Log(GameController.Instance.LevelController.levelId);
        UserDataManager.UserData userData = GameController.Instance.UserDataManager.GetUserData(levelData.ID);
		
		// On the first result for this level a record is created and saved, pass or fail. A failed
		// attempt stores it under levelData.ID - 1, a passed one under levelData.ID.
		if(userData == null) {
			if(LevelFailed())
			{
				userData = new UserDataManager.UserData(levelData.ID - 1, totalPointsEarned, totalPointsMax);
			}else{
				userData = new UserDataManager.UserData(levelData.ID, totalPointsEarned, totalPointsMax);
			}
			GameController.Instance.UserDataManager.UserDataList.Add(userData);
			GameController.Instance.UserDataManager.Save();
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Users:Level", GameController.Instance.LevelController.levelId);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Users:Id", 1);
		} else {
			// On replays the record is overwritten only when the new score is strictly higher.
			// scoreToBeat keeps the old best for the badge check.
			scoreToBeat = userData.Points;
			if(totalPointsEarned > scoreToBeat) {
				userData.Points = totalPointsEarned;
				userData.MaxPoints = totalPointsMax;
				GameController.Instance.UserDataManager.Save();
			}
		}
		
		GameController.Instance.SendHighscore();
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Score:Level", GameController.Instance.LevelController.levelId);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Score:TotalPointsEarned", totalPointsEarned);

        Debug.Log("Level failed:  " + LevelFailed());
		UpdateNextButton();
		
		// A full score takes countingTime to count. For example, a 900 maximum over 3 s counts 300
		// per second, so 600 earned points take 2 s.
		pointsPerSecond = totalPointsMax / countingTime;
		
		timer = Time.realtimeSinceStartup;
		ChangeState(State.ShowDelay);
		
		Utilities.ClearRealTime();

		bool buyFullFlag = GameController.IsGamePurchased();

        if (videoRewardAd != null)
        {
            Debug.LogWarning(videoRewardAd.isLoaded() + ":" + videoRewardAd.DayPassed() + ":" + !buyFullFlag);

			// The video-ad button is hidden whenever the component exists; the log only reports
			// its status.
			watchVideoAdsButton.gameObject.SetActive(false);
        }
		
		if(buyFullVersionButton != null) {
            buyFullVersionButton.gameObject.SetActive(false);
		}
		
		// The banner appears only when the full version is not purchased.
		if(!buyFullFlag) {
			AdManager.instance.ShowBanner();
		}
	}
	
	public void LocalUpdate() {
        if (currentState == State.ShowDelay) {
			
			// ShowDelay waits slideDelay before the slide begins. After slideTime, a failed level
			// skips counting.
			if(Time.realtimeSinceStartup > timer + slideDelay) {
				timer = Time.realtimeSinceStartup;
				ChangeState(State.Showing);
			}
        }
        else if (currentState == State.Showing) {
			
			if(Time.realtimeSinceStartup > timer + slideTime) {
				timer = Time.realtimeSinceStartup;
				
				if(LevelFailed()) {
					ChangeState(State.CountingDone);
				} else {
					ChangeState(State.CountingPoints);
				}
			}
        }
        else if (currentState == State.CountingPoints) {
			
			// Counting stops once the count passes the earned total, or at once when nothing was
			// earned.
			currentPoints += pointsPerSecond * Utilities.realDeltaTime;
			
			if(currentPoints > totalPointsEarned || totalPointsEarned == 0)
			{
				currentPoints = totalPointsEarned;
				
				ChangeState(State.CountingDone);
			}
			
			// Each ball appears once, on the first frame the running count reaches its threshold,
			// and a zero score shows none. The stop check runs first, so the last frame shows
			// balls for the clamped total.
			if(currentPoints >= bronzeThreshold && !scoreBall1.isVisible && totalPointsEarned>0)
			{
				scoreBall1.Show();
			}
			
			if(currentPoints >= silverThreshold && !scoreBall2.isVisible && totalPointsEarned > 0)
			{
				scoreBall2.Show();
			}
			
			if(currentPoints >= goldThreshold && !scoreBall3.isVisible && totalPointsEarned > 0)
			{
				scoreBall3.Show();
			}
			
            finalScoreText.text = ((int)currentPoints).ToString();
        }
	}
	
	void ChangeState(State newState) {
		// Animations start as the state is entered; currentState is updated only after them.
		if(newState == State.Showing) {
			iTween.MoveTo(gameObject, iTween.Hash("ignoretimescale", true, "y", 101f, "time", slideTime, "easetype", iTween.EaseType.easeOutQuint));
		}
		else if(newState == State.CountingDone) {
			if(!LevelFailed()) {   
				summaryText.text = summaryTextWin;
				
				if(totalPointsEarned > scoreToBeat) {
					iTween.ScaleTo(highscoreGO, iTween.Hash("ignoretimescale", true, "x", 0.9f, "y", 0.9f, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
				}
			} else {
                summaryText.text = summaryTextLose;
            }
			
			iTween.ScaleTo (summaryText.gameObject, iTween.Hash("ignoretimescale", true, "x", 1f, "y", 1f, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
		}
		else if (newState == State.End) {
			Hide();
		}
		
		
		currentState = newState;
	}
	
	bool LevelFailed() {
		// The level fails when the score is below bronze or not positive, when the mission is
		// incomplete, or when a freddy exists and is dead by its flag or by its animator's Alive
		// bool.
		return totalPointsEarned < bronzeThreshold || totalPointsEarned <= 0 || !GameController.Instance.LevelController.MissionComplete || !FreddyAliveOrNotExist();
	}
	
	bool FreddyAliveOrNotExist()
	{
		// A level without a freddy counts as alive here.
		if(!GameController.Instance.LevelController.freddy)
			return true;
		
		if(GameController.Instance.LevelController.freddy.alive == false || GameController.Instance.LevelController.freddy.animator.GetBool("Alive") != true) 
			return false;
		else 
			return true;
	}
	
	/// <summary>
	/// Next is shown only for a passed level that is not the locked last free level of an
	/// unpurchased IAP build. Called from Show and again after a video reward.
	/// </summary>
	public void UpdateNextButton() {

		if(LevelFailed()) {
			nextButton.gameObject.SetActive(false);
		}
        else if (GameController.IsGameNotPurchased())
        {
            nextButton.gameObject.SetActive(false);
        }
		else {
			nextButton.gameObject.SetActive(true);
		}
	}
}
