/*
 * Checks single level pieces, mostly inside a running level from Level.Running, whose setup
 * callback fills in each piece's fields before play begins. Obj builds bare GameObjects with the
 * listed components, Hit spawns a ball and sends it into a target's trigger, and Catcher builds
 * the shared layout of the creatures that swallow balls. Each test then drives collisions,
 * triggers, clicks and frame steps through Engine and asserts on velocities, animator parameters,
 * played sounds, mission flags and whether objects still exist. Assert.False on a Unity object
 * passes once the object has been destroyed, because of Unity's implicit bool conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PiecesTests : GameTest
{
    /// <summary>
    /// Adds the component types in the order given, so passing BoxCollider twice, as Catcher does,
    /// gives the object two colliders.
    /// </summary>
    static GameObject Obj(string name, params Type[] parts)
    {
        var go = new GameObject(name);
        foreach (Type part in parts) go.AddComponent(part);
        return go;
    }

    /// <summary>
    /// Uses Trigger rather than Collide, so only the target's trigger handling is exercised; the
    /// ball is red unless another type is given.
    /// </summary>
    static Ball Hit(GameObject target, Ball.Type type = Ball.Type.Red)
    {
        Ball ball = Level.NewBall(type);
        Engine.Trigger(ball.gameObject, target);
        return ball;
    }

    static Vector3 Velocity(Component c) => c.GetComponent<Rigidbody>().velocity;

    [Fact]
    public void BucketSinksWithCaughtBallsThenStopsTheLevelAndLiftsWithTheMission()
    {
        Bucket bucket = null;
        // MissionComplete is cleared in setup so the test can see the bucket set it, and setup
        // runs before the bucket's first update so all its references are ready.
        LevelController level = Level.Running(setup: l =>
        {
            bucket = Obj("Bucket", typeof(BoxCollider), typeof(Animator)).AddComponent<Bucket>();
            bucket.parent = bucket.gameObject;
            bucket.freddy = l.freddy.gameObject;
            bucket.levelController = l.gameObject;
            bucket.pipeMachine = l.pipeMachine.gameObject;
            bucket.amountToMoveDown = 10;
            bucket.amountToMoveUp = 1;
            bucket.timeToMoveUp = 1;
            l.MissionComplete = false;
        });
        Ball ball = Hit(bucket.gameObject);
        Engine.Run(0.5f);
        // Within 0.5 s the caught ball is gone and the level is paused, with the pipe machine
        // stopped and freddy's collider off, yet the mission flag is still false.
        Assert.False(ball);
        Assert.InRange(bucket.transform.position.y, -220, -200);
        Assert.InRange(level.levelTime, 5.9f, 6);
        Assert.True(level.pipeMachine.isStop);
        Assert.False(level.freddy.GetComponent<BoxCollider>().enabled);
        Assert.False(level.MissionComplete);

        // The flag, freddy's BucketJump and the bucket's return above -200 all arrive after a
        // further 2.1 s, so completion comes at the end of the lift and not at the catch.
        Engine.Run(2.1f);
        Assert.True(level.MissionComplete);
        Assert.True(level.freddy.animator.GetBool("BucketJump"));
        Assert.True(bucket.transform.position.y > -200);
    }

    [Fact]
    public void StonesBreakUnderExplodingBallsAndCompleteTheMission()
    {
        Stones stones = null;
        LevelController level = Level.Running(setup: l =>
        {
            GameObject go = Obj("Stones", typeof(BoxCollider));
            stones = go.AddComponent<Stones>();
            stones.stones = Scenes.Child(go, "Rocks");
            stones.stones.AddComponent<Animator>();
            stones.bird = Obj("Bird");
            Scenes.Child(stones.bird, "Body").AddComponent<Animator>();
            stones.shake = go.AddComponent<AudioSource>();
            stones.shake.clip = Level.Clip("Shake");
            stones.destroy = go.AddComponent<AudioSource>();
            stones.destroy.clip = Level.Clip("Crash");
            // The crash source starts disabled, and the later check that Crash was played shows
            // that breaking the stones brings it into use.
            stones.destroy.enabled = false;
            l.MissionComplete = false;
        });
        GameObject bird = stones.bird, rocks = stones.stones;
        // Three exploding balls hit, but Shake is counted exactly twice: the first two hits shake
        // the stones and the third breaks them.
        for (int i = 0; i < 3; i++) Engine.Collide(Level.NewBall(Ball.Type.ExplodingBall).gameObject, stones.gameObject);
        Assert.Equal(2, Engine.Sounds.Count(s => s == "Shake"));
        // One frame after the third hit the rocks and the bird have Fall set and the collider is
        // off, so no later ball can register a hit.
        Engine.Step();
        Assert.True(rocks.GetComponent<Animator>().GetBool("Fall"));
        Assert.True(bird.GetComponentInChildren<Animator>().GetBool("Fall"));
        Assert.False(stones.GetComponent<BoxCollider>().enabled);
        Assert.Contains("Crash", Engine.Sounds);

        // After 2 s the mission is complete and the bird and rocks are destroyed; after 2.1 s more
        // the summary layer stands at 101 and exactly one Score:Level analytics event has been
        // sent.
        Engine.Run(2f);
        Assert.True(level.MissionComplete);
        Assert.False(bird);
        Assert.False(rocks);
        Engine.Run(2.1f);
        Assert.Equal(101, level.summaryLayer.transform.position.y, 2);
        Assert.Single(GameAnalyticsSDK.GameAnalytics.Events, e => e.StartsWith("Score:Level"));
    }

    [Fact]
    public void ForestBirdCompletesTheMissionAtTheFifthHit()
    {
        ForestBird bird = null;
        LevelController level = Level.Running(setup: l =>
        {
            bird = Obj("ForestBird", typeof(Animator), typeof(BoxCollider)).AddComponent<ForestBird>();
            bird.animatorMain = bird.animator = bird.GetComponent<Animator>();
            l.MissionComplete = false;
        });
        // The flag is checked before each of the five hits and a frame passes after each one, so
        // it turns true only on the fifth hit, when LowDown has reached 5.
        for (int i = 1; i <= 5; i++)
        {
            Assert.False(level.MissionComplete);
            Engine.Collide(Level.NewBall(Ball.Type.Red).gameObject, bird.gameObject);
            Engine.Step();
        }
        Assert.Equal(5, bird.animatorMain.GetInteger("LowDown"));
        Assert.True(level.MissionComplete);
        Assert.Equal(0, level.levelTime);
    }

    [Fact]
    public void GreenCrashMachineFiresGreenBallsIntoItsWindowsUntilTheMissionIsComplete()
    {
        PipeGreenCrashMachineScript machine = null;
        LevelController level = Level.Running(setup: l =>
        {
            GameObject go = Obj("CrashMachine", typeof(BoxCollider), typeof(Animation), typeof(AudioSource));
            go.GetComponent<AudioSource>().clip = Level.Clip("Window");
            machine = go.AddComponent<PipeGreenCrashMachineScript>();
            machine.animationComponent = go.GetComponent<Animation>();
            machine.destrBall = Level.Pipe("CrashPipe", Ball.Type.Green);
            machine.button = Obj("Fire").AddComponent<UIButton>();
            // There are two windows, both hidden at first, and the loop below reveals one per
            // round; the mission is complete after the second.
            machine.window = new List<GameObject> { Obj("Window0", typeof(SpriteRenderer)), Obj("Window1", typeof(SpriteRenderer)) };
            machine.window.ForEach(w => w.GetComponent<SpriteRenderer>().enabled = false);
        });
        GameObject shot = Obj("BallGreen", typeof(BoxCollider));
        // A red ball entering the pipe starts no animation, so only green balls arm the machine.
        Engine.Trigger(Level.NewBall(Ball.Type.Red).gameObject, machine.destrBall.gameObject);
        Engine.Step();
        Assert.Null(machine.animationComponent.playing);

        // Each round runs in a fixed order: a green ball plays CrashMachine_001, the fire button
        // plays CrashMachine_002 and sets freddy's Jump, then the shot reaching the machine shows
        // window i and clears Jump.
        for (int i = 0; i < 2; i++)
        {
            Assert.False(level.MissionComplete);
            Engine.Trigger(Level.NewBall(Ball.Type.Green).gameObject, machine.destrBall.gameObject);
            Engine.Step();
            Assert.Equal("CrashMachine_001", machine.animationComponent.playing);
            Engine.Click(machine.button.gameObject);
            Assert.Equal("CrashMachine_002", machine.animationComponent.playing);
            Assert.True(level.freddy.animator.GetBool("Jump"));
            Engine.Trigger(shot, machine.gameObject);
            Assert.True(machine.window[i].GetComponent<SpriteRenderer>().enabled);
            Assert.False(level.freddy.animator.GetBool("Jump"));
            // The shot is sent out again with OnTriggerExit so that the same BallGreen object can
            // enter the machine in the next round.
            Engine.Trigger(shot, machine.gameObject, "OnTriggerExit");
        }
        Assert.True(level.MissionComplete);

        // The detector is checked alone: a ball entering its trigger sets ballInside.
        PipeGreenColiderDetecting detector = Obj("Detector", typeof(BoxCollider)).AddComponent<PipeGreenColiderDetecting>();
        Hit(detector.gameObject);
        Assert.True(detector.ballInside);
    }

    /// <summary>
    /// The creature is built inside setup so the type-specific fields are filled before play; it
    /// gets two BoxColliders and an Animator. The local variable is assigned inside the lambda, and
    /// the returned value is used right after Level.Running returns.
    /// </summary>
    static T Catcher<T>(string name, Action<T> setup) where T : MonoBehaviour
    {
        T catcher = null;
        Level.Running(setup: l => setup(catcher = Obj(name, typeof(BoxCollider), typeof(BoxCollider), typeof(Animator)).AddComponent<T>()));
        return catcher;
    }

    /// <summary>
    /// Vectors are compared within 0.01 in length, because results that pass through rotations are
    /// not exact.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);

    [Fact]
    public void CatcherHoldsABallAndSpitsItRightOnAClickOrBlowsItUpAfterFiveSeconds()
    {
        Catcher catcher = Catcher<Catcher>("Catcher", c =>
        {
            c.animator = c.GetComponent<Animator>();
            c.tongue = Scenes.Child(c.gameObject, "Tongue");
        });
        // The first ball is swallowed (kinematic and eated) and Hold is set; a green ball arriving
        // next is not swallowed, since exactly one tagged ball has eated set.
        Ball ball = Hit(catcher.gameObject);
        Engine.Run(0.5f);
        Assert.True(ball.eated && ball.GetComponent<Rigidbody>().isKinematic);
        Assert.True(catcher.animator.GetBool("Hold"));
        Hit(catcher.gameObject, Ball.Type.Green);
        Assert.Single(GameObject.FindGameObjectsWithTag("ball"), b => b.GetComponent<Ball>().eated);

        // A click releases the ball at exactly (100, 0, 0) and clears eated, and Hold is off again
        // within 2.1 s, so the creature can catch another ball.
        Engine.Click(catcher.gameObject);
        Assert.Equal(new Vector3(100, 0, 0), Velocity(ball));
        Assert.False(ball.eated);
        Engine.Run(2.1f);
        Assert.False(catcher.animator.GetBool("Hold"));

        // A ball left inside is still there at 4.9 s and gone by 5.1 s, with an Explosion clone in
        // its place, so the hold lasts about five seconds.
        Ball second = Hit(catcher.gameObject);
        Engine.Run(4.9f);
        Assert.True(second);
        Engine.Run(0.2f);
        Assert.False(second);
        Assert.True(GameObject.Find("Explosion(Clone)"));
    }

    [Fact]
    public void ChameleonPassesTheColourAndSpitsLeftHarderTheLongerThePress()
    {
        Chameleon chameleon = Catcher<Chameleon>("Chameleon", c =>
        {
            c.animator = c.GetComponent<Animator>();
            c.tongue = Scenes.Child(c.gameObject, "Tongue");
            c.bulbs = Enumerable.Range(0, 3).Select(i => Obj("Bulb" + i, typeof(Animator))).ToList();
        });
        // Color is set from the caught ball's type: 1 for a blue ball here and 4 for a violet one
        // below.
        Ball ball = Hit(chameleon.gameObject, Ball.Type.Blue);
        Engine.Run(0.1f);
        Assert.Equal(1, chameleon.animator.GetInteger("Color"));

        // The press is sent straight as mouse messages: after 1.2 s held, bulb 1 is on and bulb 2
        // is not, and the release throws at -800 in x. A plain click below gives -400, so a longer
        // press throws harder.
        chameleon.gameObject.SendMessage("OnMouseDown");
        Engine.Run(1.2f);
        Assert.True(chameleon.bulbs[1].GetComponent<Animator>().GetBool("On"));
        Assert.False(chameleon.bulbs[2].GetComponent<Animator>().GetBool("On"));
        chameleon.gameObject.SendMessage("OnMouseUp");
        Assert.Equal(new Vector3(-800, 0, 0), Velocity(ball));

        // Waits 2.1 s so the chameleon can catch again before the next ball.
        Engine.Run(2.1f);
        ball = Hit(chameleon.gameObject, Ball.Type.Violet);
        Engine.Step();
        Assert.Equal(4, chameleon.animator.GetInteger("Color"));
        Engine.Click(chameleon.gameObject);
        Assert.Equal(new Vector3(-400, 0, 0), Velocity(ball));
    }

    [Fact]
    public void FuguCarriesASwallowedBallAndThrowsItOnReleaseOrAtTheEdge()
    {
        Fugu fugu = Catcher<Fugu>("Fugu", f => f.animator = f.GetComponent<Animator>());
        // A swallowed ball turns fully transparent and moves with the fugu: after the fugu moves
        // to x 500, the ball is at x 500 one frame later.
        Ball ball = Hit(fugu.gameObject);
        Assert.Equal(0, ball.GetComponent<SpriteRenderer>().color.a);
        fugu.transform.position = new Vector3(500, 100, 0);
        Engine.Step();
        Assert.Equal(500, ball.transform.position.x);

        // A click hands the ball back to physics, clears eated, restores alpha to 1 and sets
        // Throw.
        Engine.Click(fugu.gameObject);
        Assert.False(ball.GetComponent<Rigidbody>().isKinematic || ball.eated);
        Assert.Equal(1, ball.GetComponent<SpriteRenderer>().color.a);
        Assert.True(fugu.animator.GetBool("Throw"));

        Engine.Run(2.1f);
        ball = Hit(fugu.gameObject);
        // With a ball inside, moving the fugu to x 1600 destroys that ball within one frame.
        fugu.transform.position = new Vector3(1600, 100, 0);
        Engine.Step();
        Assert.False(ball);
    }

    [Fact]
    public void MonkeyBouncyBallAndTeleportSendBallsOnAlongTheirExits()
    {
        Monkey monkey = null;
        PipeTeleport portal = null, exitOnly = null;
        Level.Running(setup: l =>
        {
            monkey = Obj("Monkey", typeof(BoxCollider), typeof(AudioSource)).AddComponent<Monkey>();
            monkey.GetComponent<AudioSource>().clip = Level.Clip("Monkey");
            monkey.animatorObject = Obj("MonkeyBody", typeof(Animator));
            monkey.ballPrefabs = new[] { Ball.Type.Red, Ball.Type.Green, Ball.Type.Blue }.Select(t => Level.BallPrefab(t).gameObject).ToList();
            monkey.exits = Enumerable.Range(0, 3).Select(i => Obj("Exit" + i)).ToList();
            // The exits are turned 0, 90 and 180 degrees about z, so pushes along their local x
            // axes point +x, +y and -x, which the asserts below expect.
            for (int i = 0; i < 3; i++) monkey.exits[i].transform.rotation = Quaternion.Euler(0, 0, 90 * i);
            portal = Obj("Portal", typeof(BoxCollider)).AddComponent<PipeTeleport>();
            portal.portalExit = monkey.exits[1];
            exitOnly = Obj("ExitOnly").AddComponent<PipeTeleport>();
            exitOnly.isExitOnly = true;
        });
        Ball ball = Hit(monkey.gameObject);
        Engine.Step();
        Assert.False(ball);
        Assert.True(monkey.animatorObject.GetComponent<Animator>().GetBool("Hit"));
        // The test takes the last three tagged balls as the monkey's new balls, in exit order,
        // each moving at speed 1000 along its exit.
        Vector3[] pushes = GameObject.FindGameObjectsWithTag("ball").Select(b => b.GetComponent<Rigidbody>().velocity).ToArray();
        Near(new Vector3(1000, 0, 0), pushes[pushes.Length - 3]);
        Near(new Vector3(0, 1000, 0), pushes[pushes.Length - 2]);
        Near(new Vector3(-1000, 0, 0), pushes[pushes.Length - 1]);

        // A bouncy ball doubles its velocity on a collision: (30, 40, 0) becomes (60, 80, 0), a
        // speed of 100.
        Ball bouncy = Level.NewBall(Ball.Type.BouncyBall);
        bouncy.gameObject.AddComponent<BouncyBall>();
        bouncy.GetComponent<Rigidbody>().velocity = new Vector3(30, 40, 0);
        Engine.Collide(bouncy.gameObject, Obj("Wall") );
        Assert.Equal(new Vector3(60, 80, 0), Velocity(bouncy));

        // The portal puts the ball at exit 1's position and sends it along that exit's x axis,
        // which is +y at 90 degrees; the speed of 100 is kept, giving (0, 100, 0).
        monkey.exits[1].transform.position = new Vector3(200, 300, 0);
        Engine.Trigger(bouncy.gameObject, portal.gameObject);
        Assert.Equal(new Vector3(200, 300, 0), bouncy.transform.position);
        Near(new Vector3(0, 100, 0), Velocity(bouncy));
        Assert.False(exitOnly.gameObject.activeSelf);
    }

    [Fact]
    public void BallChangerTurnsABallIntoEachKindByItsRollAtTheSameSpeed()
    {
        BallChanger changer = null;
        Level.Running(setup: l =>
        {
            changer = Obj("Changer", typeof(BoxCollider)).AddComponent<BallChanger>();
            changer.changerExit = Obj("ChangerExit");
            changer.changerExit.transform.rotation = Quaternion.Euler(0, 0, 90);
            changer.flyingBall = Engine.Prefab("Flying");
            changer.bubbleGum = Level.BallPrefab(Ball.Type.BubleGum).gameObject;
            changer.bouncyBall = Level.BallPrefab(Ball.Type.BouncyBall).gameObject;
            changer.explodingBall = Level.BallPrefab(Ball.Type.ExplodingBall).gameObject;
        });
        var seen = new HashSet<string>();
        // Up to 300 red balls are sent in until all four outcomes have been seen; each ball is
        // replaced by one of the four prefabs.
        for (int i = 0; i < 300 && seen.Count < 4; i++)
        {
            Ball ball = Level.NewBall(Ball.Type.Red);
            ball.GetComponent<Rigidbody>().velocity = new Vector3(0, -250, 0);
            Engine.Trigger(ball.gameObject, changer.gameObject);
            // The new object is looked up before stepping, right after the trigger, while it is
            // the only clone with one of these names.
            GameObject made = new[] { "Flying", "BubleGum", "BouncyBall", "ExplodingBall" }.Select(n => GameObject.Find(n + "(Clone)")).FirstOrDefault(g => g);
            Engine.Step();
            Assert.False(ball);
            seen.Add(made.name);
            // Objects that have a Rigidbody leave at the same speed of 250, turned from straight
            // down to the exit's 90 degree direction, (0, 250, 0).
            if (made.GetComponent<Rigidbody>())
                Near(new Vector3(0, 250, 0), made.GetComponent<Rigidbody>().velocity);
            // The clone is destroyed and a frame passes, so GameObject.Find cannot return it on
            // the next roll.
            UnityEngine.Object.Destroy(made);
            Engine.Step();
        }
        Assert.Equal(4, seen.Count);
    }

    [Fact]
    public void FlyingBallRisesTurnsIntoABallSomePipeAcceptsOnATapOrExplodesHigh()
    {
        // The prefab is set up before the level starts so every instance made from it carries
        // these references.
        GameObject prefab = Engine.Prefab("Flying");
        prefab.AddComponent<BoxCollider>();
        FlyingBall flying = prefab.AddComponent<FlyingBall>();
        flying.parent = prefab;
        flying.amountToMove = 1;
        flying.ballRed = Level.BallPrefab(Ball.Type.Red).gameObject;
        flying.ballGreen = Level.BallPrefab(Ball.Type.Green).gameObject;
        flying.ballBlue = Level.BallPrefab(Ball.Type.Blue).gameObject;
        flying.explosion = Level.Explosion();
        GameObject first = null;
        Level.Running(setup: l =>
        {
            // Stopping the pipe machine keeps other balls out of the tagged-ball lookup below.
            l.pipeMachine.isStop = true;
            first = UnityEngine.Object.Instantiate(prefab, new Vector3(0, 100, 0), Quaternion.identity);
        });
        // The instance started at y 100 and has already risen into the 120..585 band by the time
        // Level.Running returns.
        Assert.InRange(first.transform.position.y, 120, 585);

        // A tap replaces it within one frame by a red or green ball at z 50; the blue prefab is
        // never the result here.
        Engine.Click(first);
        Engine.Step();
        Assert.False(first);
        Ball made = GameObject.FindGameObjectsWithTag("ball").Last().GetComponent<Ball>();
        Assert.Contains(made.ballType, new[] { Ball.Type.Red, Ball.Type.Green });
        Assert.Equal(50, made.transform.position.z);

        // One started at 580, near the top of that band, is gone within 0.1 s and leaves an
        // Explosion clone.
        GameObject second = UnityEngine.Object.Instantiate(prefab, new Vector3(0, 580, 0), Quaternion.identity);
        Engine.Run(0.1f);
        Assert.False(second);
        Assert.True(GameObject.Find("Explosion(Clone)"));
    }

    [Fact]
    public void ExplodingBallGoesOffOnStonesGrassOrAfterFourBounces()
    {
        Level.Running(setup: l => l.pipeMachine.isStop = true);
        GameObject grass = new GameObject("Grass") { tag = "StonesGrass" }, border = new GameObject("Border") { tag = "Border" };
        Ball[] balls = { Level.NewBall(Ball.Type.ExplodingBall, 0, 800), Level.NewBall(Ball.Type.ExplodingBall, 0, 800) };
        foreach (Ball ball in balls)
        {
            ball.gameObject.AddComponent<ExplodingBall>().explosion = Level.Explosion();
            ball.GetComponent<Rigidbody>().velocity = new Vector3(0, 100, 0);
        }
        // A hit on the StonesGrass tag sets the first ball off at once; the second survives three
        // Border hits and goes off on the fourth.
        Engine.Collide(balls[0].gameObject, grass);
        for (int i = 0; i < 3; i++) Engine.Collide(balls[1].gameObject, border);
        Engine.Run(0.2f);
        Assert.False(balls[0]);
        Assert.True(balls[1]);
        Engine.Collide(balls[1].gameObject, border);
        Engine.Run(0.2f);
        Assert.False(balls[1]);
        // One Explosion clone per ball, two in all.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "Explosion(Clone)"));
    }

    [Fact]
    public void NutGivesItsBonusShrinksAndGoesWhenItsSoundIsOver()
    {
        NutScript nut = null;
        LevelController level = Level.Running(setup: l =>
        {
            GameObject go = Obj("NutBonus", typeof(BoxCollider), typeof(Animator));
            // The hit source is added before the point source, and the last assert expects NutHit
            // before NutPoint.
            go.AddComponent<AudioSource>().clip = Level.Clip("NutHit");
            go.AddComponent<AudioSource>().clip = Level.Clip("NutPoint");
            nut = go.AddComponent<NutScript>();
            nut.NutGO = Scenes.Child(go, "Nut");
            nut.WingLeftGO = Scenes.Child(go, "WingLeft");
            nut.WingRightGO = Scenes.Child(go, "WingRight");
            nut.explodeAnimation = Level.Explosion();
        });
        // A hit adds 50 to the level's points at once and spawns a label that reads 50.
        Ball ball = Hit(nut.gameObject);
        Assert.Equal(50, level.totalPointsEarned);
        Assert.Equal("50", GameObject.Find("pointsLabelPrototype(Clone)").GetComponent<OTTextSprite>().text);
        // At 0.35 s the ball is gone and the wings are at scale 0 but the nut remains; by 0.55 s
        // the nut is destroyed too.
        Engine.Run(0.35f);
        Assert.False(ball);
        Assert.Equal(0, nut.WingLeftGO.transform.localScale.x);
        Assert.True(nut);
        Engine.Run(0.2f);
        Assert.False(nut);
        Assert.Equal(new[] { "NutHit", "NutPoint" }, Engine.Sounds.Where(s => s.StartsWith("Nut")));
    }

    [Fact]
    public void ActionsTentaclesAndEasterEggAnswerBallsAndTaps()
    {
        Level.Running(setup: l => l.pipeMachine.isStop = true);
        GOAction onBall = Obj("Lever", typeof(Animator), typeof(BoxCollider)).AddComponent<GOAction>();
        onBall.animator = onBall.GetComponent<Animator>();
        // With isTriger false the lever answers a collision, which is why it is hit with Collide
        // and not Trigger.
        onBall.isTriger = false;
        GOAction onTap = Obj("Button", typeof(Animator), typeof(AudioSource)).AddComponent<GOAction>();
        onTap.animator = onTap.GetComponent<Animator>();
        // With isCollisionEnterOrTouch false the button ignores balls and answers taps: the hit
        // below leaves Action false, and the click sets it and plays Tap.
        onTap.isCollisionEnterOrTouch = false;
        onTap.playSound = true;
        onTap.GetComponent<AudioSource>().clip = Level.Clip("Tap");
        GOAction fader = Obj("Nut", typeof(BoxCollider)).AddComponent<GOAction>();
        fader.objectToDestroy = Obj("Sign", typeof(OTTextSprite));
        Scenes.Child(fader.objectToDestroy, "Picture").AddComponent<SpriteRenderer>();

        Engine.Collide(Level.NewBall(Ball.Type.Red).gameObject, onBall.gameObject);
        Assert.True(onBall.animator.GetBool("Action"));
        Hit(onTap.gameObject);
        Assert.False(onTap.animator.GetBool("Action"));
        Engine.Click(onTap.gameObject);
        Assert.True(onTap.animator.GetBool("Action"));
        Assert.Contains("Tap", Engine.Sounds);

        Hit(fader.gameObject);
        // Half the alpha is gone after 100/60 s, and the sign is destroyed once a further 101/60 s
        // pass, just past the 200/60 s a steady fade to zero would take.
        Engine.Run(100 / 60f);
        Assert.Equal(0.5f, fader.objectToDestroy.GetComponentInChildren<SpriteRenderer>().color.a, 2);
        Engine.Run(101 / 60f);
        Assert.False(fader.objectToDestroy);

        Tentacles tentacles = Obj("Tentacles", typeof(Animator)).AddComponent<Tentacles>();
        tentacles.button = Obj("TentacleButton").AddComponent<UIButton>();
        Engine.Step();
        Engine.Click(tentacles.button.gameObject);
        Assert.True(tentacles.GetComponent<Animator>().GetBool("Hide"));

        EasterEgg egg = Obj("Egg", typeof(BoxCollider)).AddComponent<EasterEgg>();
        // At the origin a click leaves the egg's collider on; at y 100 a click turns it off, and
        // it is back on within 1.2 s.
        Engine.Click(egg.gameObject);
        Assert.True(egg.GetComponent<Collider>().enabled);
        egg.transform.position = new Vector3(0, 100, 0);
        Engine.Click(egg.gameObject);
        Assert.False(egg.GetComponent<Collider>().enabled);
        Engine.Run(1.2f);
        Assert.True(egg.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void GravityFieldPullsToItsCentreAndDrumPushesAlongItsUp()
    {
        Level.Running(setup: l => l.pipeMachine.isStop = true);
        GravityField field = Obj("Field", typeof(BoxCollider)).AddComponent<GravityField>();
        Ball ball = Level.NewBall(Ball.Type.Red, 10, 20);
        // Inside the field the ball at (10, 20) is given a velocity toward the origin: the offset
        // (-10, -20) times 5, that is (-50, -100, 0).
        Engine.Trigger(ball.gameObject, field.gameObject, "OnTriggerStay");
        Near(new Vector3(-50, -100, 0), Velocity(ball));

        DrumColliderScript drum = Obj("Drum", typeof(BoxCollider)).AddComponent<DrumColliderScript>();
        // Turned 90 degrees, the drum's up axis is -x; friction 0.7 is set within a frame, and a
        // collision adds -20 in x, so (-50, -100) becomes (-70, -100).
        drum.transform.rotation = Quaternion.Euler(0, 0, 90);
        Engine.Step();
        Assert.Equal(0.7f, drum.GetComponent<BoxCollider>().material.dynamicFriction);
        Engine.Collide(ball.gameObject, drum.gameObject);
        Near(new Vector3(-70, -100, 0), Velocity(ball));
    }

    [Fact]
    public void HitSoundsFollowTheSpeedAndDistanceOnlyWhileEffectsAreOn()
    {
        Level.Running(setup: l => l.pipeMachine.isStop = true);
        ElementMesh mesh = Obj("Mesh", typeof(BoxCollider), typeof(AudioSource)).AddComponent<ElementMesh>();
        mesh.GetComponent<AudioSource>().clip = Level.Clip("Mesh");
        AudioConstant constant = Obj("Engine", typeof(AudioSource)).AddComponent<AudioConstant>();
        constant.transform.position = new Vector3(600, 100, 0);
        GameObject border = new GameObject("Border") { tag = "Border" };
        Ball fast = Level.NewBall(Ball.Type.Red), slow = Level.NewBall(Ball.Type.Red);
        fast.GetComponent<Rigidbody>().velocity = new Vector3(0, 250, 0);
        slow.GetComponent<Rigidbody>().velocity = new Vector3(0, 50, 0);
        // Chapter1 is left out of every sound check so that only the sounds from hits are counted.
        Engine.Step();

        // At speed 50 the mesh plays nothing; at 250 the mesh and then the border play, and the
        // mesh and ball sources are at volume 0.5.
        Engine.Collide(slow.gameObject, mesh.gameObject);
        Assert.DoesNotContain(Engine.Sounds, s => s != "Chapter1");
        Engine.Collide(fast.gameObject, mesh.gameObject);
        Engine.Collide(fast.gameObject, border);
        Assert.Equal(new[] { "Mesh", "BallHit" }, Engine.Sounds.Where(s => s != "Chapter1"));
        Assert.Equal(0.5f, mesh.GetComponent<AudioSource>().volume, 3);
        Assert.Equal(0.5f, fast.GetComponent<AudioSource>().volume, 3);
        Assert.Equal(0.5f, constant.GetComponent<AudioSource>().volume, 3);
        // The constant source, at volume 0.5 at (600, 100), is disabled once it moves to y 800.
        constant.transform.position = new Vector3(600, 800, 0);
        Engine.Step();
        Assert.False(constant.GetComponent<AudioSource>().enabled);

        // With effects off, two more hits add no sound (the count stays 2), and the constant
        // source stays disabled even back near the origin.
        GameController.Instance.UserDataManager.SoundEffects = false;
        Engine.Collide(fast.gameObject, mesh.gameObject);
        Engine.Collide(fast.gameObject, border);
        constant.transform.position = new Vector3(0, 100, 0);
        Engine.Step();
        Assert.Equal(2, Engine.Sounds.Count(s => s != "Chapter1"));
        Assert.False(constant.GetComponent<AudioSource>().enabled);
    }

    [Fact]
    public void CreditsShowTheNextEntriesAtEachBallHitAndHideTheEarlierGroup()
    {
        Credits credits = null;
        Level.Running(setup: l =>
        {
            l.pipeMachine.isStop = true;
            credits = Obj("Credits", typeof(BoxCollider)).AddComponent<Credits>();
            credits.explosion = Level.Explosion();
            // There are 22 entries, all hidden at first; only the first three are checked.
            credits.credits = Enumerable.Range(0, 22).Select(i => Obj("Credit" + i)).ToList();
            credits.credits.ForEach(c => c.SetActive(false));
        });
        bool[] Shown() => credits.credits.Take(3).Select(c => c.activeSelf).ToArray();
        // After each hit: the first shows none of the three, the second shows entry 0, the third
        // shows entries 0 and 1, and the fourth shows entry 2 alone with the earlier pair hidden.
        var expected = new[] { new[] { false, false, false }, new[] { true, false, false }, new[] { true, true, false }, new[] { false, false, true } };
        foreach (bool[] shown in expected)
        {
            Ball ball = Level.NewBall(Ball.Type.Red);
            Engine.Collide(ball.gameObject, credits.gameObject);
            Engine.Step();
            Assert.False(ball);
            Assert.Equal(shown, Shown());
        }
        Assert.True(GameObject.Find("Explosion(Clone)"));
    }

    [Fact]
    public void BubblesAndFishAreSpawnedMoveAndGoAtTheEdges()
    {
        GameObject bubble = Engine.Prefab("Bubble");
        bubble.AddComponent<Rigidbody2D>();
        bubble.AddComponent<SpriteRenderer>();
        bubble.AddComponent<BubleScript>();
        BubleSpawner spawner = new GameObject("Spawner").AddComponent<BubleSpawner>();
        spawner.bubelList = new List<GameObject> { bubble };
        GameObject fish = Engine.Prefab("Fish");
        fish.AddComponent<Fish>();
        FishManager fishes = new GameObject("Fishes").AddComponent<FishManager>();
        fishes.fishes = new List<GameObject> { fish };
        // With time 2, the fish checked below appears after about 2 s of running (1.02 s plus 1
        // s).
        fishes.time = 2;

        // After 1.02 s a bubble exists whose scale and alpha lie in 0.1..0.5 and whose upward
        // speed is at least 100.
        Engine.Run(1.02f);
        GameObject made = GameObject.Find("Bubble(Clone)");
        Assert.InRange(made.transform.localScale.x, 0.1f, 0.5f);
        Assert.InRange(made.GetComponent<SpriteRenderer>().color.a, 0.1f, 0.5f);
        Assert.InRange(made.GetComponent<Rigidbody2D>().velocity.y, 100, 10000);
        // After its velocity is zeroed, one frame later it rises at 100..1000 again, so the bubble
        // keeps setting its own speed; at y 800 it is destroyed.
        made.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        Engine.Step();
        Assert.InRange(made.GetComponent<Rigidbody2D>().velocity.y, 100, 1000);
        made.transform.position = new Vector3(0, 800, 0);
        Engine.Step();
        Assert.False(made);

        Engine.Run(1f);
        Fish swimmer = GameObject.Find("Fish(Clone)").GetComponent<Fish>();
        Assert.InRange(swimmer.transform.position.y, -200, 800);
        // In one step the fish moves right by between 100/60 and 500/60, and placed at x 1499 it
        // is gone within 0.2 s.
        float x = swimmer.transform.position.x;
        Engine.Step();
        Assert.InRange(swimmer.transform.position.x - x, 100 / 60f, 500 / 60f);
        swimmer.transform.position = new Vector3(1499, 0, 0);
        Engine.Run(0.2f);
        Assert.False(swimmer);
    }

    [Fact]
    public void PlayerDrawsOneSegmentFromPressToRelease()
    {
        GameObject segment = Engine.Prefab("Segment");
        segment.AddComponent<BoxCollider>();
        Player player = new GameObject("Player").AddComponent<Player>();
        player.segment = segment.AddComponent<OTSprite>();
        Engine.Step();
        // The segment is hidden until a press.
        Assert.False(player.segment.visible);

        // While drawing, the segment is shown with its collider off. Dragging from (0, 0) to (0,
        // 100) gives length 100 and angle 90 degrees; the release turns the collider on, sets
        // frame 0 and moves the pivot to the left end.
        Engine.MouseDown(new Vector3(0, 0, 0));
        Engine.Step();
        Assert.True(player.segment.visible);
        Assert.False(player.segment.GetComponent<Collider>().enabled);
        Engine.MouseMove(new Vector3(0, 100, 0));
        Engine.Step();
        Assert.Equal(100, player.segment.size.x, 2);
        Assert.Equal(90, player.segment.rotation, 2);
        Engine.MouseUp(new Vector3(0, 100, 0));
        Engine.Step();
        Assert.True(player.segment.GetComponent<Collider>().enabled);
        Assert.Equal(0, player.segment.frameIndex);
        Assert.Equal(OTObject.Pivot.Left, player.segment.pivot);
    }
}
