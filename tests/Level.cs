/*
 * Builds level parts as scene objects carrying the tags, colliders, named audio clips and fields
 * that the level code and the tests look them up by. Build assembles a level scene through
 * GameTest.Scene and lets only its first frames run. Running then plays the opening and presses
 * the tutorial's play button. Finish forces the summary state with chosen points. Ball types keep
 * a fixed prefab index: red 0, green 1 and clock bonus 2, which the tests use for matching and
 * scoring.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a level scene as Unity would load it: the LevelController with its pipe machine and ball
/// prefabs, chalk segment prefab, Freddy, pipes, and the layers and windows that its fields name.
/// </summary>
public static class Level
{
    /// <summary>
    /// Clips are named by role so that tests can match Engine.Sounds entries by name, as LevelTests
    /// does for names starting with Pipe.
    /// </summary>
    public static AudioClip Clip(string name) => new AudioClip(name, 0.5f);

    public static GameObject Explosion()
    {
        // Handed to each ball as its explosionSprite. Its copies show up as Explosion(Clone),
        // which LevelTests looks for.
        GameObject explosion = Engine.Prefab("Explosion");
        explosion.AddComponent<BallExplosion>();
        return explosion;
    }

    /// <summary>
    /// The tag "ball" is what tests count balls by. index is the ball's place in the pipe machine's
    /// prefab list, which LevelTests compares with the monitor's announced frame.
    /// </summary>
    public static Ball BallPrefab(Ball.Type type, int index = 0)
    {
        GameObject go = Engine.Prefab(type.ToString());
        go.tag = "ball";
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>();
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<AudioSource>().clip = Clip("BallHit");
        Ball ball = go.AddComponent<Ball>();
        ball.ballType = type;
        ball.ballIndex = index;
        ball.explosionSprite = Explosion();
        return ball;
    }

    /// <summary>A ball in the scene at that place.</summary>
    public static Ball NewBall(Ball.Type type, float x = 0, float y = 300) =>
        Object.Instantiate(BallPrefab(type), new Vector3(x, y, 0), Quaternion.identity);

    /// <summary>
    /// Pipes are tagged DestrBall and carry two audio sources in order, PipeEnter then PipePoint.
    /// The accepted types are copied into a new list, so the pipe does not share the caller's
    /// array.
    /// </summary>
    public static PointsColliderScript Pipe(string name, params Ball.Type[] accepts)
    {
        GameObject go = new GameObject(name) { tag = "DestrBall" };
        go.AddComponent<BoxCollider>();
        go.AddComponent<AudioSource>().clip = Clip("PipeEnter");
        go.AddComponent<AudioSource>().clip = Clip("PipePoint");
        PointsColliderScript pipe = go.AddComponent<PointsColliderScript>();
        pipe.acceptBalls = new List<Ball.Type>(accepts);
        return pipe;
    }

    /// <summary>
    /// The segment draws with its OTSprite. Tests read the sprite's size, rotation and visibility
    /// to follow the chalk line.
    /// </summary>
    public static Segment SegmentPrefab()
    {
        GameObject go = Engine.Prefab("Segment");
        go.AddComponent<BoxCollider>();
        for (int i = 0; i < 3; i++) go.AddComponent<AudioSource>().clip = Clip("Chalk" + i);
        Segment segment = go.AddComponent<Segment>();
        segment.sprite = go.AddComponent<OTSprite>();
        return segment;
    }

    /// <summary>
    /// Freddy starts at y -400 with his Animator's Alive flag set. His arrow, red glass and two
    /// tongue children are made by name. The red glass gets a SpriteRenderer because tests read its
    /// colour alpha.
    /// </summary>
    public static FreddyScript Freddy()
    {
        GameObject go = new GameObject("Freddy");
        go.transform.position = new Vector3(0, -400, 0);
        go.AddComponent<Animator>().SetBool("Alive", true);
        go.AddComponent<BoxCollider>();
        for (int i = 0; i < 3; i++) go.AddComponent<AudioSource>().clip = Clip("Freddy" + i);
        FreddyScript freddy = go.AddComponent<FreddyScript>();
        freddy.animator = go.GetComponent<Animator>();
        freddy.arrow = Scenes.Child(go, "Arrow");
        freddy.redGlass = Scenes.Child(go, "RedGlass");
        freddy.redGlass.AddComponent<SpriteRenderer>();
        freddy.tongue = new List<GameObject> { Scenes.Child(go, "Tongue0"), Scenes.Child(go, "Tongue1") };
        return freddy;
    }

    /// <summary>Level 101 (or another ID): red 10 and green 20 points and a clock bonus, a red and a
    /// green pipe, Freddy, one chalk segment. The setup may change the controller's fields.</summary>
    public static LevelController Build(int id = 101, System.Action<LevelController> setup = null, GameController.eGameVersion version = GameController.eGameVersion.Full)
    {
        // Scene makes the persistent root with this version before the builder runs, leaving
        // lastFreeLevelID at its default of 109.
        return GameTest.Scene("Level" + id, () =>
        {
            LevelController level = new GameObject("Level").AddComponent<LevelController>();
            level.levelId = id;
            PipeMachineScript machine = new GameObject("PipeMachine").AddComponent<PipeMachineScript>();
            // Scores follow the same order as the prefab list below, so index 0 is red for 10, 1
            // is green for 20 and 2 is the clock for 5. LevelTests sums maximum points by that
            // index.
            machine.availableBalls = new List<PipeMachineScript.BallScoreItem>
            {
                new PipeMachineScript.BallScoreItem { BallType = Ball.Type.Red, Score = 10 },
                new PipeMachineScript.BallScoreItem { BallType = Ball.Type.Green, Score = 20 },
                new PipeMachineScript.BallScoreItem { BallType = Ball.Type.BonusClock, Score = 5 },
            };
            machine.ballsPrefabs = new List<Ball> { BallPrefab(Ball.Type.Red, 0), BallPrefab(Ball.Type.Green, 1), BallPrefab(Ball.Type.BonusClock, 2) };
            level.pipeMachine = machine;
            level.segmentMain = SegmentPrefab();
            level.freddy = Freddy();
            // The pipes are found later by name through FindPipe and GameObject.Find, so the names
            // RedPipe and GreenPipe have to match.
            Pipe("RedPipe", Ball.Type.Red);
            Pipe("GreenPipe", Ball.Type.Green);
            // segmentSecond is named to Scenes.Fill here. A test that needs a second segment gives
            // one in setup.
            Scenes.Fill(level, "segmentSecond");
            level.monitor.red1Sprite.AddComponent<SpriteRenderer>();
            level.monitor.red2Sprite.AddComponent<SpriteRenderer>();
            level.summaryLayer.tag = "SummaryLayer";
            level.summaryLayer.gameObject.AddComponent<VideoRewardAds>();
            foreach (ScoreBall medal in new[] { level.summaryLayer.scoreBall1, level.summaryLayer.scoreBall2, level.summaryLayer.scoreBall3 })
                medal.ballContainer.transform.localScale = Vector3.zero;
            level.summaryLayer.highscoreGO.transform.localScale = Vector3.zero;
            // Both payment panels start inactive, so a test can tell which one Buy turns on.
            level.buyWindow.PanelController.gameObject.SetActive(false);
            level.buyWindow.PanelControllerEng.gameObject.SetActive(false);
            // setup runs last inside the builder, so its values replace the defaults above before
            // Load runs the scene's first frames.
            setup?.Invoke(level);
            return level;
        }, version);
    }

    /// <summary>Runs the level past its start and the tutorial window's play button.</summary>
    public static LevelController Running(int id = 101, System.Action<LevelController> setup = null, GameController.eGameVersion version = GameController.eGameVersion.Full)
    {
        LevelController level = Build(id, setup, version);
        // Three seconds cover the opening. LevelTests sees the tutorial window in at y 140 after
        // 1.1 + 0.6 + 1.3 seconds. The play click starts the level, and one more step lets it take
        // effect.
        Engine.Run(3f);
        Engine.Click(level.tutorialWindow.playButton.gameObject);
        Engine.Step();
        return level;
    }

    /// <summary>Ends a running level with those points, as a mission does.</summary>
    public static SummaryLayer Finish(LevelController level, int earned, int max = 100)
    {
        // The points are set before the state change, so the summary state entered next works from
        // them. With max left at 100, Ended in FullVersionTests finishes with 70 of 100.
        level.totalPointsEarned = earned;
        level.totalPointsMax = max;
        level.ChangeState(LevelController.State.Summary);
        return level.summaryLayer;
    }

    /// <summary>
    /// GameObject.Find matches by name and returns only active objects, so only active pipes in the
    /// loaded scene are found.
    /// </summary>
    public static PointsColliderScript FindPipe(string name) => GameObject.Find(name).GetComponent<PointsColliderScript>();
}
