/*
 * Runs one level. Awake wires up the pipe machine, counter, monitor, segments, pause button and
 * the Freddy character. The level then moves through a small state machine (Start, Normal, Paused,
 * Tutorial, Ending, Summary) driven by delayed coroutines, input and game conditions. GameUpdate
 * is the per-frame entry point: in Normal it counts down time, forwards updates to the monitor,
 * segments, pipe machine and Freddy, then checks whether the level is over. Balls report back
 * through OnBallCreate, OnBallDestroy and the OnPointsChange/OnBonus overloads, which maintain
 * ballList, totalPointsEarned and totalPointsMax and spawn a popping points label. ChangeState
 * performs each transition's side effects and always records the new state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LevelController : MonoBehaviour, IController
{
    #region DesingPrefs

    public string introMoviePath;

    public AudioClip backgroundMusic;

    /// <summary>
    /// currentState starts as Start, the first value, until the delayed switch to Normal.
    /// </summary>
    public enum State
    {
        Start,
        Normal,
        Paused,
        Ending,
        Summary,
        Tutorial
    }

    /// <summary>
    /// InTime levels run on levelTime and InCountBall levels on countBalls; LeftToPlay picks
    /// between them.
    /// </summary>
    public enum LevelType
    {
        InTime,
        InCountBall,
    }

    public LevelType levelType;
    #endregion

    #region PipeMachine
    public PipeMachineScript pipeMachine;

    /// <summary>
    /// Applied to Physics.gravity in Awake, on the y axis only.
    /// </summary>
    public Int32 gravity = -350;
    #endregion

    #region Counter
    public CounterScripts counter;
    #endregion

    #region Monitor
    public MonitorScripts monitor;
    #endregion

    #region FuncyObject
    public FreddyScript freddy;
    #endregion

    #region Segments   
    public Segment segmentMain;

    public Segment segmentSecond;
    #endregion

    public PauseMenuLayer pauseMenuLayer;
    public UIButton pauseButton;
    public SummaryLayer summaryLayer;

    /// <summary>
    /// Looked up by levelId in Awake. It is null if no entry matches, and Start reads its Music.
    /// </summary>
    public LevelData levelData { get; private set; }

    public UserDataManager.UserData userData { get; private set; }

    public TutorialWindowScript buyWindow;
    public TutorialWindowScript tutorialWindow;

    public Int32 levelId = 1;

    /// <summary>
    /// Seconds left in an InTime level. It counts down in Normal and grows by 20 with each clock
    /// bonus.
    /// </summary>
    public Single levelTime = 60f;

    /// <summary>
    /// Balls still to be created in an InCountBall level. Each OnBallCreate decrements it.
    /// </summary>
    public Int32 countBalls = 10;

    /// <summary>
    /// Time spent in Ending. After timeEndingState seconds, the summary is shown.
    /// </summary>
    private float timer;

    private State currentState;

    /// <summary>
    /// Template whose text, position and tint are overwritten before each label is created from it.
    /// </summary>
    public OTTextSprite pointsLabelPrototype;

    private Vector2 firstPosition;

    /// <summary>
    /// Balls currently alive, maintained by OnBallCreate and OnBallDestroy. The level can only pass
    /// when it is empty.
    /// </summary>
    private List<Ball> ballList;
    public Int32 totalPointsEarned = 0;
    /// <summary>
    /// Sum of the base scores of every ball created, i.e. the most the level could have paid before
    /// modifiers.
    /// </summary>
    public Int32 totalPointsMax = 0;

    public bool showAnimation = true;

    public bool isStaticPipeMachine = true;
    public Single pipeMachineBourderLeft = -50f;
    public Single pipeMachineBourderRight = 50f;
    public Single stepTransform = 1f;
    public Single timeSpeedMachine = 1f;
    public Single timeDropBall = 1.6f;

    public List <GameObject> availablePipes;

    public GameObject LevelSelect;

    /// <summary>
    /// Seconds spent in Ending before Summary.
    /// </summary>
    private Single timeEndingState = 1f;

    public bool MissionComplete = true;
    #region Unity functions

    void Awake ()
    {
        GameController.Instance.ReportController (this);

        this.levelData = GameController.Instance.GameDataManager.LevelDataList.Find ((LevelData level) => { return level.ID == levelId; });

        GameController.Instance.BlackScreenObject.FadeOutTo (0f, 1f);

        // The segment fields start as prefab references and are replaced by their instances, so
        // every later call acts on the scene copies.
        segmentMain = Instantiate (segmentMain);

        if (segmentSecond != null)
        {
            segmentSecond = Instantiate (segmentSecond);
        }

        // Each setup places its object off-screen and tweens it in over 1 s. The pipe machine also
        // builds its ball list here.
        this.SetPipeMachineParameters ();
        this.SetCounterParameters ();
        this.SetMonitorParameters ();

        this.pauseButton.onClickButton += new GameObjectDelegate (pauseButton_onClickButton);

        ballList = new List<Ball> ();

        // Normal arrives 1.5 s after Awake. In trial mode, Tutorial follows at 1.7 s, after Normal
        // has already been set. Both waits use scaled time.
        StartCoroutine (SwitchToState (State.Normal, 1.5f)); 

        if (tutorialWindow)
        {
            if (tutorialWindow.GetIsTrial ())
            {
                Debug.Log ("tutorialWindow TRUE");
                StartCoroutine (SwitchToState (State.Tutorial, 1.7f));
            }
            else
            {
                Debug.Log ("tutorialWindow FALSE");
            }
        }

        if (freddy != null)
        {
            // Clock, heart and bubble-gum bonuses are routed to freddy_OnBonusEaten.
            freddy.OnBonusEaten += new Action<Ball.Type> (freddy_OnBonusEaten);
        }


        Utilities.ClearRealTime ();

        // Overrides global gravity for this level; the default is −350 on y.
        Physics.gravity = new Vector3 (0, gravity, 0);

        // Snapshot of the active objects tagged "DestrBall" at Awake time; objects created later
        // aren't added.
        this.AvailablePipes ();
    }

    IEnumerator Start ()
    {
        // With an intro movie, the global black screen fades and the movie plays in landscape. The
        // coroutine then waits until the screen is back in portrait (height at least width) before
        // fading again. Music plays either way afterwards.
        if (introMoviePath != string.Empty)
        {
            GameController.Instance.BlackScreenGlobalObject.FadeOutTo (0f, 1f, 0f);
            yield return StartCoroutine (this.playVideo ());
            Debug.Log ("VIDEO ENDED");
            Screen.orientation = ScreenOrientation.Portrait;
			
            while (Screen.currentResolution.height < Screen.currentResolution.width)
            {
                yield return null;
            }

            GameController.Instance.BlackScreenGlobalObject.FadeOutTo (0f, 1f, 1f);
        }
 
        GameController.Instance.MusicPlayer.Play (levelData.Music);
		
        yield return null;
    }

    IEnumerator playVideo ()
    {
        Debug.Log (Application.systemLanguage.ToString ());		
        Debug.Log ("VIDEO IS PLAYING");
        Screen.orientation = ScreenOrientation.Landscape;
        while (Screen.currentResolution.height > Screen.currentResolution.width)
        {
            yield return null;
        }
        // Played only after the loop above sees the landscape rotation take effect. CancelOnInput
        // lets a touch stop the movie.
        Handheld.PlayFullScreenMovie (introMoviePath, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
        yield return null;
    }

    #endregion

    #region Level funcions

    void AvailablePipes ()
    {
        availablePipes = new List <GameObject> ();
        GameObject[] balls = GameObject.FindGameObjectsWithTag ("DestrBall");    
        foreach (GameObject go in balls)
        {
            availablePipes.Add (go);
        }
    }

    void freddy_OnBonusEaten (Ball.Type bonusType)
    {
        // Clock adds 20 s, heart removes three eaten balls, and bubble gum makes Freddy chew.
        // Other types do nothing here.
        if (bonusType == Ball.Type.BonusClock)
        {
            this.AddLevelTime (20);
        }

        if (bonusType == Ball.Type.BonusHeart)
        {
            freddy.ResetEatingBalls ();
        }

        if (bonusType == Ball.Type.BubleGum)
        {
            freddy.Chewing ();
        }
    }

    void pauseButton_onClickButton (GameObject sender)
    {
        // The pause button only works from Normal.
        if (this.currentState == State.Normal)
        {
            this.ChangeState (State.Paused);
        }
    }

    IEnumerator SwitchToState (State newState, float waitTime)
    {
        yield return new WaitForSeconds (waitTime);
        // After the wait, the state changes unless a tutorial is already showing. For a Tutorial
        // request from Normal, ChangeState matches no branch and only records the state; the
        // window is then shown and the level-select object hidden.
        if (this.currentState != State.Tutorial)
        {
            this.ChangeState (newState);
            if (LevelSelect != null)
            {
                LevelSelect.SetActive (true);
            }
        }

        if (newState == State.Tutorial)
        {
            tutorialWindow.Show ();
            if (LevelSelect != null)
            {
                LevelSelect.SetActive (false);
            }
        }
    }

    #endregion

    public void GameUpdate ()
    {
        // Input is read in every state, but HandleInput itself only acts in Paused and Normal.
        this.HandleInput ();

        if (this.currentState == State.Normal)
        {
            if (levelType == LevelType.InTime)
            {
                levelTime -= Time.deltaTime;
                // Clamped so the monitor never shows negative time and LeftToPlay can reach
                // exactly 0.
                if (levelTime < 0)
                {
                    levelTime = 0;
                }
            }

            if (LevelSelect != null)
            {
                LevelSelect.SetActive (true);
            }

            this.counter.pointsCount = this.totalPointsEarned;

            this.monitor.LocalUpdate (levelTime);

            this.SegmentsUpdate ();
            // The pipe machine stops updating once nothing is left to play. Freddy, the segments
            // and the end check keep running, so balls already created can still be resolved.
            if (this.LeftToPlay () > 0)
            {
                this.pipeMachine.LocalUpdate ();
            }

            if (freddy != null)
            {
                this.freddy.LocalUpdate ();
            }

            this.CheckGameConditions ();
            return;
        }

        if (this.currentState == State.Ending)
        {
            // Ending is a timed hold; ChangeState then moves to Summary, which stops this branch.
            timer += Time.deltaTime;

            if (timer > this.timeEndingState)
            {
                this.ChangeState (State.Summary);
            }

            return;
        }

        if (this.currentState == State.Summary)
        {
            this.summaryLayer.LocalUpdate ();
            return;
        }

        // Tutorial only updates its window. Paused does nothing here beyond HandleInput.
        if (this.currentState == State.Tutorial)
        {
            this.tutorialWindow.LocalUpdate ();
            return;
        }
    }

    #region Update methods

    void SegmentsUpdate ()
    {
        this.segmentMain.LocalUpdate ();

        if (this.segmentSecond != null)
        {
            this.segmentSecond.LocalUpdate ();

            // When either segment becomes Hidden, the other is hidden too, keeping the pair in
            // step; main is checked first.
            if (this.segmentMain.currentState == Segment.State.Hidden)
            {
                this.segmentSecond.Hide ();
            }
            else if (this.segmentSecond.currentState == Segment.State.Hidden)
            {
                this.segmentMain.Hide ();
            }
        }
    }

    #endregion

    #region State manipulation

    /// <summary>
    /// pauseState isn't checked, so both the pause and the resume notification move a Normal level
    /// to Paused.
    /// </summary>
    public void OnApplicationPause (bool pauseState)
    {
        if (currentState == State.Normal)
        {
            this.ChangeState (State.Paused);
        }
    }

    #endregion

    #region Interface functions

    public void OnNextBallChanged (Ball nextBall)
    {
        // The monitor preview switches to the next ball's frame.
        this.monitor.ChangeFrameIndex (nextBall.GetComponent <Ball> ().ballIndex);
    }

    public void OnBallCreate (Ball newBall)
    {
        ballList.Add (newBall);

        // Ball-count levels spend one ball per creation. Timed levels leave countBalls unchanged.
        if (levelType == LevelType.InCountBall)
        {
            countBalls--;
        }

        // The ball's type is looked up in the pipe machine's score table, and its score is added
        // to the best possible total.
        PipeMachineScript.BallScoreItem scoreItem = this.pipeMachine.availableBalls.Find (
                delegate (PipeMachineScript.BallScoreItem ballitem)
                {
                    return ballitem.BallType == newBall.ballType;
                }
            );

        totalPointsMax += scoreItem.Score;
    }

    public void OnBallDestroy (Ball ballToDestroy)
    {
        ballList.Remove (ballToDestroy);
    }
	

    public void OnBonus (int bonusPoint, Ball ball, Vector3 position, float labelWaitTime, Color labelColor)
    {
        // Adds the given points as they are, with no modifier. The label starts at scale 0, grows
        // to 0.8 after labelWaitTime, and shrinks back to 0 half a second later.
        totalPointsEarned += bonusPoint;

        this.pointsLabelPrototype.text = bonusPoint.ToString ();
        this.pointsLabelPrototype.position = position;
        this.pointsLabelPrototype.tintColor = labelColor;

        GameObject pointsLabelObject = OT.CreateObject (this.pointsLabelPrototype);

        pointsLabelObject.transform.localScale = new Vector3 (0f, 0f, 1f);

        iTween.ScaleTo (pointsLabelObject,
                        iTween.Hash ("x", 0.8f,
                                     "y", 0.8f,
                                     "delay", labelWaitTime,
                                     "time", 0.5f,
                                     "easetype",
                                     iTween.EaseType.easeOutBack));
		
        iTween.ScaleTo (pointsLabelObject,
                        iTween.Hash ("x", 0.0f,
                                     "y", 0.0f,
                                     "delay", 0.5f + labelWaitTime,
                                     "time", 0.5f,
                                     "easetype",
                                     iTween.EaseType.easeInBack));
    }

    public void OnPointsChange (Ball ball, PointsColliderScript pointsColliderScript, float labelWaitTime, Color labelColor)
    {
        Int32 points = 0;

        PipeMachineScript.BallScoreItem scoreItem = this.pipeMachine.availableBalls.Find (
                delegate (PipeMachineScript.BallScoreItem ballitem)
                {
                    return ballitem.BallType == ball.ballType;
                }
            );

        // Modifier choice: an accepted type uses correctBallModificator; otherwise random
        // colliders use randomBallModificator and the rest wrongBallModificator. For example,
        // score 10 × 1.5 gives 15, and the cast truncates toward zero (10 × 0.25 gives 2).
        if (pointsColliderScript.acceptBalls.Contains (ball.ballType))
        {
            points = (Int32)(scoreItem.Score * pointsColliderScript.correctBallModificator);
        }
        else
            if (pointsColliderScript.isRandom)
            {
                points = (Int32)(scoreItem.Score * pointsColliderScript.randomBallModificator);
            }
            else
            {
                points = (Int32)(scoreItem.Score * pointsColliderScript.wrongBallModificator);
            }

        totalPointsEarned += points;
		
        this.pointsLabelPrototype.text = points.ToString ();
        // The label appears at the collider, not at the ball.
        this.pointsLabelPrototype.position = pointsColliderScript.transform.position;
        this.pointsLabelPrototype.tintColor = labelColor;

        GameObject pointsLabelObject = OT.CreateObject (this.pointsLabelPrototype);
		
        iTween.ScaleTo (pointsLabelObject,
                        iTween.Hash ("x", 0.8f,
                                     "y", 0.8f,
                                     "delay", labelWaitTime,
                                     "time", 0.5f,
                                     "easetype",
                                     iTween.EaseType.easeOutBack));
		
        iTween.ScaleTo (pointsLabelObject,
                        iTween.Hash ("x", 0.0f,
                                     "y", 0.0f,
                                     "delay", 0.5f + labelWaitTime,
                                     "time", 0.5f,
                                     "easetype",
                                     iTween.EaseType.easeInBack));
    }

    public void OnPointsChange (Int32 points, Vector3 position)
    {
        // Fixed-timing variant: a white label pops in after 1 s and out after 1.5 s.
        // FreddyScript.BonusPoints uses it for the end-of-level bonus.
        totalPointsEarned += points;

        this.pointsLabelPrototype.text = points.ToString ();
        this.pointsLabelPrototype.position = position;
        this.pointsLabelPrototype.tintColor = Color.white;

        GameObject pointsLabelObject = OT.CreateObject (this.pointsLabelPrototype);

        iTween.ScaleTo (pointsLabelObject,
                        iTween.Hash ("x", 0.8f,
                                     "y", 0.8f,
                                     "delay", 1f,
                                     "time", 0.5f,
                                     "easetype",
                                     iTween.EaseType.easeOutBack));
        iTween.ScaleTo (pointsLabelObject,
                        iTween.Hash ("x", 0.0f,
                                     "y", 0.0f,
                                     "delay", 1.5f,
                                     "time", 0.5f,
                                     "easetype",
                                     iTween.EaseType.easeInBack));
    }
	


    #endregion

    private void HandleInput ()
    {
        // Escape toggles between Paused and Normal. Each branch returns, so one press can't pause
        // and unpause in the same frame.
        if (this.currentState == State.Paused)
        {
            if (Input.GetKeyUp (KeyCode.Escape))
            {
                this.ChangeState (State.Normal);
            }

            return;
        }

        if (this.currentState == State.Normal)
        {
            //paused by back button
            if (Input.GetKeyUp (KeyCode.Escape))
            {
                this.ChangeState (State.Paused);
                return;
            }

            // Mouse button 0 starts and ends drawing on every segment at once.
            if (Input.GetMouseButtonDown (0))
            {
                segmentMain.StartDrawing ();
                if (segmentSecond != null)
                {
                    segmentSecond.StartDrawing ();
                }
            }

            if (Input.GetMouseButtonUp (0))
            {
                segmentMain.EndDrawing ();
                if (segmentSecond != null)
                {
                    segmentSecond.EndDrawing ();
                }
            }

        }
    }

    #region Init functions
    void SetPipeMachineParameters ()
    {
        // Copies this level's settings onto the pipe machine. InitBallList runs last, after every
        // parameter is set.
        pipeMachine.isStaticPipeMachine = isStaticPipeMachine;
        pipeMachine.showAnimation = showAnimation;
        pipeMachine.pipeMachineBorderLeft = pipeMachineBourderLeft;
        pipeMachine.pipeMachineBorderRight = pipeMachineBourderRight;
        pipeMachine.stepTransform = stepTransform;
        pipeMachine.timeDropBall = timeDropBall;
        pipeMachine.timeSpeedMachine = timeSpeedMachine;
        // The drop timer starts at 90% of timeDropBall, e.g. 1.44 s of the default 1.6 s.
        pipeMachine.elapsedTimeDrop = pipeMachine.timeDropBall * 0.9f;

        if (showAnimation)
        {
            // Slides down from y 822 to 703 over 1 s.
            pipeMachine.gameObject.transform.position = new Vector3 (0, 822);
            iTween.MoveTo (pipeMachine.gameObject,
                        iTween.Hash ("x", 0,
                                     "y", 703f,
                                     "time", 1f,
                                     "easetype",
                                     iTween.EaseType.easeInOutBack));
        }       
        
        pipeMachine.InitBallList ();
    }

    void SetCounterParameters ()
    {
        Single defaultX = -257;
        // The counter slides down from y 804 to 624 over 1 s, keeping its own z.
        counter.gameObject.transform.position = new Vector3 (defaultX, 804, counter.gameObject.transform.position.z);
        iTween.MoveTo (counter.gameObject,
                    iTween.Hash ("x", defaultX,
                                 "y", 624f,
                                 "time", 1f,
                                 "easetype",
                                 iTween.EaseType.easeInOutBack));
    }

    void SetMonitorParameters ()
    {
        Single defaultX = 196;
        monitor.gameObject.transform.position = new Vector3 (defaultX, 1014, monitor.gameObject.transform.position.z);
        // The monitor needs levelType before its first LocalUpdate to choose between showing time
        // and ball count.
        monitor.levelType = levelType;
        iTween.MoveTo (monitor.gameObject,
                    iTween.Hash ("x", defaultX,
                                 "y", 775f,
                                 "time", 1f,
                                 "easetype",
                                 iTween.EaseType.easeInOutBack));
    }

    #endregion

    #region Check level pass
    private void CheckGameConditions ()
    {
        // The level passes when nothing is left to play, ballList is empty and no object tagged
        // "ball" remains. Freddy's bonus is added and the counter refreshed before Ending starts.
        if (this.LeftToPlay () == 0 && ballList.Count == 0 && GameObject.FindGameObjectsWithTag ("ball").Length <= 0)
        {
            if (freddy)
            {
                freddy.BonusPoints ();
            }
            this.counter.pointsCount = this.totalPointsEarned;
            this.ChangeState (LevelController.State.Ending);
        }

        // A dead Freddy (alive false after the death timer) goes straight to Summary, skipping
        // Ending.
        if (freddy != null && !freddy.alive)
        {
            this.ChangeState (LevelController.State.Summary);
        }
    }

    /// <summary>
    /// The time left in a timed level, the balls left in a ball-count level.
    /// </summary>
    private float LeftToPlay ()
    {
        // Compared against 0 exactly by the callers. InTime levels get there because GameUpdate
        // clamps levelTime at 0.
        return levelType == LevelType.InTime ? levelTime : countBalls;
    }
    #endregion

    private void AddLevelTime (int time)
    {
        // The punch gives visible feedback on the counter when time is added.
        levelTime += time;
        monitor.PunchScaleCounter (0.4f);
    }

    #region StateMachine
    public void ChangeState (State newState)
    {
        OTDebug.Message ("ChangeState ## current:" + this.currentState + "; new: " + newState);

        // Start to Normal starts the pipe machine and the monitor.
        if (this.currentState == State.Start && newState == State.Normal)
        {
            this.pipeMachine.StartMachine ();
            this.monitor.StartMonitor ();
            if (LevelSelect != null)
            {
                LevelSelect.SetActive (true);
            }
        }
        else if (this.currentState == State.Normal && newState == State.Paused)
        {
            // A timeScale of 0 makes Time.deltaTime zero, so every deltaTime-based countdown here
            // and in FreddyScript freezes until Paused to Normal restores 1.
            Time.timeScale = 0f;
            GameController.Instance.BlackScreenObject.FadeInTo (0.8f, null, 5f);
            pauseMenuLayer.Show ();
            if (LevelSelect != null)
            {
                LevelSelect.SetActive (false);
            }
        }
        else
            if (this.currentState == State.Paused && newState == State.Tutorial)
            {
                // Paused to Tutorial repeats the pause effects.
                Time.timeScale = 0f;
                GameController.Instance.BlackScreenObject.FadeInTo (0.8f, null, 5f);
                pauseMenuLayer.Show ();
                if (LevelSelect != null)
                {
                    LevelSelect.SetActive (false);
                }
            }
            else if (this.currentState == State.Paused && newState == State.Normal)
            {
                Time.timeScale = 1f;
                GameController.Instance.BlackScreenObject.FadeOutTo (0f, null, 5f);
                pauseMenuLayer.Hide ();
                if (LevelSelect != null)
                {
                    LevelSelect.SetActive (true);
                }
            }
            else if (newState == State.Summary)
            {
                // Summary can be entered from any state. The in-app-purchase build shows the buy
                // window instead of the summary when the game isn't purchased.
                GameController.Instance.BlackScreenObject.FadeInTo (0.5f, null, 1f, -240);
                if (GameController.GameType == GameController.eGameVersion.InAppPurchase)
                {
                    if (GameController.IsGameNotPurchased ())
                    {
                        buyWindow.Show ();
                    }
                    else
                    {
                        this.summaryLayer.Show ();
                    }
                }
                else
                {
                    this.summaryLayer.Show ();
                }
            }       
        // The new state is recorded even when no branch matched, e.g. Normal to Tutorial or Normal
        // to Ending.
        this.currentState = newState;
    }
#endregion
}
