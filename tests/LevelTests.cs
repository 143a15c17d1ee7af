/*
 * Plays level scenes frame by frame through Engine and checks the level's behaviour. It covers the
 * opening and tutorial, the pipe machine's drops, chalk segments, scoring in pipes, Freddy eating
 * balls and bonuses, removal of balls, the end summary, pause, and the count-ball mode. Levels
 * come from Level.Build or Level.Running, with setup lambdas changing the controller before its
 * first frame. Balls counts balls by tag, and Deliver sends every ball into the pipe of its colour
 * while keeping the total those pipes should score.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    static int Balls() => GameObject.FindGameObjectsWithTag("ball").Length;

    /// <summary>Puts each ball in play into the pipe of its colour, adds their points and answers
    /// how many there were.</summary>
    static int Deliver(ref int points)
    {
        GameObject[] balls = GameObject.FindGameObjectsWithTag("ball");
        foreach (GameObject ball in balls)
        {
            // Any ball that is not red is treated as green and scored 20. Deliver therefore fits
            // only levels dropping red and green balls, which is why its callers set bonusCount to
            // 0.
            bool red = ball.GetComponent<Ball>().ballType == Ball.Type.Red;
            Engine.Trigger(ball, GameObject.Find(red ? "RedPipe" : "GreenPipe"));
            points += red ? 10 : 20;
        }
        return balls.Length;
    }

    [Fact]
    public void StartSlidesThePartsInRunsTheLevelAndShowsTheTrialTutorialWhosePlayRunsIt()
    {
        // Build alone leaves the level in its opening. The controller registers with
        // GameController and loads the data for ID 101.
        LevelController level = Level.Build();
        Assert.Equal(101, level.levelData.ID);
        Assert.Same(level, GameController.Instance.LevelController);

        // By 1.1 seconds the chapter sound has played and the machine, counter and monitor have
        // slid in to their heights. By 1.7 seconds the preview alpha has dropped from 1 to 0.72
        // and the first ball is in.
        Engine.Run(1.1f);
        Assert.Equal(new[] { "Chapter1" }, Engine.Sounds);
        Assert.Equal(703, level.pipeMachine.transform.position.y, 2);
        Assert.Equal(624, level.counter.transform.position.y, 2);
        Assert.Equal(775, level.monitor.transform.position.y, 2);
        Assert.Equal(1, level.monitor.ballPreview.alpha);

        Engine.Run(0.6f);
        Assert.Equal(0.72f, level.monitor.ballPreview.alpha);
        Assert.Equal(1, Balls());

        // By 3 seconds the tutorial is in at 140. The level clock holds while the tutorial is
        // shown.
        Engine.Run(1.3f);
        Assert.Equal(140, level.tutorialWindow.transform.position.y, 2);
        float time = level.levelTime;
        Engine.Run(1f);
        Assert.Equal(time, level.levelTime);

        // Play starts the clock: a second later, levelTime is more than 0.9 lower and the window
        // has slid off to 1160.
        Engine.Click(level.tutorialWindow.playButton.gameObject);
        Engine.Run(1f);
        Assert.True(level.levelTime < time - 0.9f);
        Assert.Equal(1160, level.tutorialWindow.transform.position.y, 2);

        // Building again loads the scene anew. A long tutorial stops at 101 instead of 140.
        level = Level.Build(setup: l => l.tutorialWindow.isLongTutorial = true);
        Engine.Run(3f);
        Assert.Equal(101, level.tutorialWindow.transform.position.y, 2);
    }

    [Fact]
    public void PipeMachineDropsTheAnnouncedBallsAndStops()
    {
        // Setup makes the machine move in steps of 30 and drop a ball each second. The 60 steps
        // below add exactly one ball.
        LevelController level = Level.Running(setup: l => { l.timeDropBall = 1f; l.isStaticPipeMachine = false; l.stepTransform = 30; l.timeSpeedMachine = 0.25f; });
        PipeMachineScript machine = level.pipeMachine;
        // The monitor's preview frame is the prefab index of the next ball, which the drop has to
        // match.
        int announced = level.monitor.ballPreview.frameIndex;
        int before = Balls();
        float left = float.MaxValue, right = float.MinValue;
        for (int i = 0; i < 60; i++)
        {
            Engine.Step();
            left = System.Math.Min(left, machine.transform.position.x);
            right = System.Math.Max(right, machine.transform.position.x);
        }
        Ball dropped = GameObject.FindGameObjectsWithTag("ball").Select(b => b.GetComponent<Ball>()).Last();
        Assert.Equal(before + 1, Balls());
        Assert.Equal(announced, dropped.ballIndex);
        // totalPointsMax equals the scores of the balls in play looked up by prefab index. For
        // example, one red and one green make 10 + 20 = 30.
        Assert.Equal(GameObject.FindGameObjectsWithTag("ball").Sum(b => new[] { 10, 20, 5 }[b.GetComponent<Ball>().ballIndex]), level.totalPointsMax);
        // The machine's x stays within -80 to 80 and spans at least 60 over the 60 steps.
        Assert.True(left >= -80 && right <= 80 && right - left >= 60);

        // Within twenty more seconds bonusCount reaches 0 and a clock ball is in play.
        Engine.Run(20f);
        Assert.Equal(0, machine.bonusCount);
        Assert.Contains(GameObject.FindGameObjectsWithTag("ball"), b => b.GetComponent<Ball>().ballType == Ball.Type.BonusClock);

        // With isStop set, the ball count holds for 3 seconds.
        machine.isStop = true;
        int count = Balls();
        Engine.Run(3f);
        Assert.Equal(count, Balls());
    }

    [Fact]
    public void ChalkSegmentIsDrawnByTheMouseAndHidesAfterItsTimeOrABallHit()
    {
        LevelController level = Level.Running();
        Segment segment = level.segmentMain;
        Collider collider = segment.GetComponent<Collider>();

        // Mouse down starts drawing. The sprite shows while the collider stays off until release.
        Engine.MouseDown(new Vector3(0, 0, 0));
        Engine.Step();
        Assert.Equal(Segment.State.Draw, segment.currentState);
        Assert.True(segment.sprite.visible);
        Assert.False(collider.enabled);
        Engine.MouseMove(new Vector3(300, 300, 0));
        Engine.Step();
        // A drag from (0,0) to (300,300) gives a length of √(300² + 300²) ≈ 424.26 at 45 degrees.
        // A drag to (-1000,0) is cut to maxSize and points at 180 degrees.
        Assert.Equal(424.26f, segment.sprite.size.x, 1);
        Assert.Equal(45, segment.sprite.rotation, 1);
        Engine.MouseMove(new Vector3(-1000, 0, 0));
        Engine.Step();
        Assert.Equal(segment.maxSize, segment.sprite.size.x);
        Assert.Equal(180, segment.sprite.rotation, 1);

        // Release makes the segment active with its collider on. It is still visible at 1.9
        // seconds and hidden by 2.1.
        Engine.MouseUp(new Vector3(-1000, 0, 0));
        Engine.Step();
        Assert.Equal(Segment.State.Active, segment.currentState);
        Assert.True(collider.enabled);
        Engine.Run(1.9f);
        Assert.True(segment.sprite.visible);
        Engine.Run(0.2f);
        Assert.Equal(Segment.State.Hidden, segment.currentState);
        Assert.False(segment.sprite.visible);

        Engine.MouseDown(Vector3.zero);
        Engine.Step();
        Engine.MouseUp(new Vector3(100, 0, 0));
        Engine.Step();
        // A ball hitting the segment moves it to Deactivating, then to Hidden within 0.25 seconds.
        Engine.Collide(Level.NewBall(Ball.Type.Red).gameObject, segment.gameObject);
        Assert.Equal(Segment.State.Deactivating, segment.currentState);
        Engine.Run(0.25f);
        Assert.Equal(Segment.State.Hidden, segment.currentState);
    }

    [Fact]
    public void SecondSegmentHidesWithTheFirst()
    {
        // The second segment, given in setup, becomes active with the main one on release. It is
        // hidden within 0.3 seconds of a ball hitting the main one.
        LevelController level = Level.Running(setup: l => l.segmentSecond = Level.SegmentPrefab());
        Engine.MouseDown(Vector3.zero);
        Engine.Step();
        Engine.MouseUp(new Vector3(100, 0, 0));
        Engine.Step();
        Assert.Equal(Segment.State.Active, level.segmentSecond.currentState);

        Engine.Collide(Level.NewBall(Ball.Type.Red).gameObject, level.segmentMain.gameObject);
        Engine.Run(0.3f);
        Assert.Equal(Segment.State.Hidden, level.segmentSecond.currentState);
    }

    [Fact]
    public void BallsInPipesScoreByTheirTypeAndTheCounterShowsTheTotal()
    {
        LevelController level = Level.Running();
        PointsColliderScript red = Level.FindPipe("RedPipe"), green = Level.FindPipe("GreenPipe");
        // This pipe accepts no type and has isRandom set. One step lets it run its first frame
        // before use.
        PointsColliderScript random = Level.Pipe("RandomPipe");
        random.isRandom = true;
        Engine.Step();

        Ball ball = Level.NewBall(Ball.Type.Red);
        // A red ball in the red pipe adds 10 and puts a points label at the pipe. The ball is gone
        // after the next step.
        Engine.Trigger(ball.gameObject, red.gameObject);
        Assert.Equal(10, level.totalPointsEarned);
        GameObject label = GameObject.Find("pointsLabelPrototype(Clone)");
        Assert.Equal("10", label.GetComponent<OTTextSprite>().text);
        Assert.Equal(red.transform.position, label.transform.position);
        Engine.Step();
        Assert.False(ball);

        // A red ball in the green pipe adds 5 rather than its 10, giving 15.
        Engine.Trigger(Level.NewBall(Ball.Type.Red).gameObject, green.gameObject);
        Assert.Equal(15, level.totalPointsEarned);
        // The random pipe scales the green ball's 20 by randomBallModificator and truncates. For
        // example, 1.5 gives 15 + 30 = 45.
        int expected = 15 + (int)(20 * random.randomBallModificator);
        Engine.Trigger(Level.NewBall(Ball.Type.Green).gameObject, random.gameObject);
        Assert.Equal(expected, level.totalPointsEarned);
        // Two steps let the counter show the total. Each of the three scoring entries played
        // PipePoint, and none played PipeEnter.
        Engine.Step();
        Engine.Step();
        Assert.Equal(expected.ToString(), level.counter.textSprite.text);
        Assert.Equal(new[] { "PipePoint", "PipePoint", "PipePoint" }, Engine.Sounds.Where(s => s.StartsWith("Pipe")));
    }

    [Fact]
    public void FreddyEatsBallsTurnsHisArrowAndDiesAtTheMaximum()
    {
        // With maxEatingBall at 3, the third ball eaten is the last.
        LevelController level = Level.Running(setup: l => l.freddy.maxEatingBall = 3);
        FreddyScript freddy = level.freddy;

        Ball ball = Level.NewBall(Ball.Type.Red);
        // The ball is marked eaten at once and gone within 1.1 seconds. One ball turns the arrow
        // to -66 degrees, read back as 294, and sets the red glass alpha to 0.2.
        Engine.Trigger(ball.gameObject, freddy.gameObject);
        Assert.True(ball.eated);
        Engine.Run(1.1f);
        Assert.False(ball);
        Assert.Equal(360 - 66, freddy.arrow.transform.localEulerAngles.z, 1);
        Assert.Equal(0.2f, freddy.redGlass.GetComponent<SpriteRenderer>().material.color.a, 3);

        for (int i = 0; i < 2; i++)
        {
            Engine.Trigger(Level.NewBall(Ball.Type.Green).gameObject, freddy.gameObject);
            Engine.Run(0.5f);
        }
        // After the third ball the Alive flag clears and the machine stops. The alive field clears
        // within 4.5 seconds, and 2.5 seconds later the Fail! summary is in at 101.
        Assert.False(freddy.animator.GetBool("Alive"));
        Assert.True(level.pipeMachine.isStop);
        Engine.Run(4.5f);
        Assert.False(freddy.alive);
        Engine.Run(2.5f);
        Assert.Equal(101, level.summaryLayer.transform.position.y, 2);
        Assert.Equal("Fail!", level.summaryLayer.summaryText.text);
    }

    [Fact]
    public void FreddysBonusesAddTimeTakeBallsBackAndMakeHimChew()
    {
        LevelController level = Level.Running();
        FreddyScript freddy = level.freddy;
        for (int i = 0; i < 4; i++)
        {
            Engine.Trigger(Level.NewBall(Ball.Type.Red).gameObject, freddy.gameObject);
            Engine.Run(0.3f);
        }
        // Four red balls make CountEatingBall 4. The clock bonus then adds 20 seconds at once, and
        // the heart brings the count back to 1.
        Assert.Equal(4, freddy.animator.GetInteger("CountEatingBall"));

        float time = level.levelTime;
        Engine.Trigger(Level.NewBall(Ball.Type.BonusClock).gameObject, freddy.gameObject);
        Assert.Equal(time + 20, level.levelTime, 2);
        Engine.Run(0.3f);
        Engine.Trigger(Level.NewBall(Ball.Type.BonusHeart).gameObject, freddy.gameObject);
        Assert.Equal(1, freddy.animator.GetInteger("CountEatingBall"));
        Engine.Run(0.3f);

        Engine.Trigger(Level.NewBall(Ball.Type.BubleGum).gameObject, freddy.gameObject);
        // Bubble gum makes Freddy chew with his collider off for between 9.5 and 10.1 seconds.
        Assert.True(freddy.animator.GetBool("Chew"));
        Assert.False(freddy.GetComponent<Collider>().enabled);
        Engine.Run(9.5f);
        Assert.False(freddy.GetComponent<Collider>().enabled);
        Engine.Run(0.6f);
        Assert.True(freddy.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void BallsGoAtTheBottomBorderOrExplodeWhenStuckLow()
    {
        Level.Running(setup: l => l.pipeMachine.isStop = true);
        // With drops stopped, only the three placed balls are in play. A ball moving down that
        // touches the bottom border is gone within 1.9 seconds. A still ball at y 100 explodes
        // between 1.9 and 2.1 seconds, while one at y 750 stays. The explosion is gone within 1.1
        // seconds.
        GameObject border = new GameObject("Bottom") { tag = "BorderBottom" };
        Ball fallen = Level.NewBall(Ball.Type.Red, 0, 100);
        fallen.GetComponent<Rigidbody>().velocity = new Vector3(0, -300, 0);
        Ball stuck = Level.NewBall(Ball.Type.Red, 0, 100);
        Ball high = Level.NewBall(Ball.Type.Red, 0, 750);

        Engine.Collide(fallen.gameObject, border);
        Engine.Run(1.9f);
        Assert.False(fallen);
        Assert.True(stuck);
        Engine.Run(0.2f);
        Assert.False(stuck);
        Assert.True(high);
        Assert.True(GameObject.Find("Explosion(Clone)"));
        Engine.Run(1.1f);
        Assert.False(GameObject.Find("Explosion(Clone)"));
    }

    [Fact]
    public void ALevelPlayedToTheEndShowsTheSummaryWithThePipesPointsAndFreddysBonus()
    {
        // Six seconds of play with a drop each second and no bonuses. The loop steps until the
        // clock is out and every ball is delivered.
        LevelController level = Level.Running(setup: l => { l.levelTime = 6; l.timeDropBall = 1; l.pipeMachine.bonusCount = 0; });
        int pipePoints = 0, delivered = 0;
        while (level.levelTime > 0 || Balls() > 0)
        {
            Engine.Step();
            delivered += Deliver(ref pipePoints);
        }
        Assert.True(delivered >= 6);
        Engine.Step();
        level.gameObject.SendMessage("OnApplicationPause", true);
        // Earned is the pipe points plus 60, while the maximum equals the pipe points exactly.
        Assert.Equal(pipePoints + 60, level.totalPointsEarned);
        Assert.Equal(level.totalPointsMax, pipePoints);

        // The summary stays at 0 through 0.9 seconds and is in at 101 by 3.1.
        Engine.Run(0.9f);
        Assert.Equal(0, level.summaryLayer.transform.position.y);
        Engine.Run(2.2f);
        Assert.Equal(101, level.summaryLayer.transform.position.y, 2);
    }

    [Fact]
    public void PauseStopsTimeUntilResumeAndLeavingTheAppPauses()
    {
        LevelController level = Level.Running();
        // Within 0.3 seconds of pause, timeScale is 0, the black screen is at alpha 0.8 and the
        // Paused text at full scale. The level clock then holds through a second.
        Engine.Click(level.pauseButton.gameObject);
        Engine.Run(0.3f);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0.8f, GameController.Instance.BlackScreenObject.GetComponent<OTSprite>().alpha, 3);
        Assert.Equal(1, level.pauseMenuLayer.PausedText.transform.localScale.x, 2);
        float time = level.levelTime;
        Engine.Run(1f);
        Assert.Equal(time, level.levelTime);

        // Resume restores timeScale 1, clears the black screen and scales the Resume button to 0.
        Engine.Click(level.pauseMenuLayer.ResumeButton.gameObject);
        Engine.Run(0.3f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, GameController.Instance.BlackScreenObject.GetComponent<OTSprite>().alpha, 3);
        Assert.Equal(0, level.pauseMenuLayer.ResumeButton.transform.localScale.x, 2);

        // Escape toggles pause each way within one step. OnApplicationPause(true) pauses without a
        // step.
        Engine.KeyUp(KeyCode.Escape);
        Engine.Step();
        Assert.Equal(0, Time.timeScale);
        Engine.KeyUp(KeyCode.Escape);
        Engine.Step();
        Assert.Equal(1, Time.timeScale);

        level.gameObject.SendMessage("OnApplicationPause", true);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseMenuReplaysOrLeavesForTheLevelsSelectScreen()
    {
        LevelController level = Level.Running();
        Engine.Click(level.pauseButton.gameObject);
        // Replay reloads Level101 within 0.9 seconds, destroying the old controller and restoring
        // timeScale 1. The new controller is then fetched from GameController.
        Engine.Click(level.pauseMenuLayer.ReplayButton.gameObject);
        Engine.Run(0.9f);
        Assert.Equal("Level101", Application.loadedLevelName);
        Assert.False(level);
        Assert.Equal(1, Time.timeScale);

        level = GameController.Instance.LevelController;
        Engine.Run(3f);
        Engine.Click(level.pauseButton.gameObject);
        Engine.Click(level.pauseMenuLayer.MenuButton.gameObject);
        Engine.Run(0.9f);
        Assert.Equal("LevelSelect", Application.loadedLevelName);

        // Menu goes to LevelSelect from a main level and to Christmas from level 901.
        level = Level.Running(901);
        Engine.Click(level.pauseButton.gameObject);
        Engine.Click(level.pauseMenuLayer.MenuButton.gameObject);
        Engine.Run(0.9f);
        Assert.Equal("Christmas", Application.loadedLevelName);
    }

    [Fact]
    public void CountBallLevelsCountTheirBallsDownOnTheMonitorAndEnd()
    {
        // Count-ball mode with 4 balls and no bonuses. The loop is capped at 1000 frames and
        // records each change of the monitor's text.
        LevelController level = Level.Running(setup: l => { l.levelType = LevelController.LevelType.InCountBall; l.countBalls = 4; l.pipeMachine.bonusCount = 0; });
        var shown = new System.Collections.Generic.List<string>();
        int pipePoints = 0;
        for (int frame = 0; frame < 1000 && (level.countBalls > 0 || Balls() > 0); frame++)
        {
            Engine.Step();
            if (shown.LastOrDefault() != level.monitor.timerCounter.text) shown.Add(level.monitor.timerCounter.text);
            Deliver(ref pipePoints);
        }
        // Texts before 3 are skipped, after which the monitor counts 3, 2, 1, 0.
        Assert.Equal(new[] { "3", "2", "1", "0" }, shown.SkipWhile(text => text != "3"));
        Assert.Equal(level.totalPointsMax, pipePoints);

        // Five more seconds clear the balls and bring in the summary. Earned is again the pipe
        // points plus 60.
        Engine.Run(5f);
        Assert.Equal(0, Balls());
        Assert.Equal(pipePoints + 60, level.totalPointsEarned);
        Assert.Equal(101, level.summaryLayer.transform.position.y, 2);
    }
}
