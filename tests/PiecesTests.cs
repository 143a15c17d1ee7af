using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PiecesTests : GameTest
{
    static GameObject Obj(string name, params Type[] parts)
    {
        var go = new GameObject(name);
        foreach (Type part in parts) go.AddComponent(part);
        return go;
    }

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
        Assert.False(ball);
        Assert.InRange(bucket.transform.position.y, -220, -200);
        Assert.InRange(level.levelTime, 5.9f, 6);
        Assert.True(level.pipeMachine.isStop);
        Assert.False(level.freddy.GetComponent<BoxCollider>().enabled);
        Assert.False(level.MissionComplete);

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
            GameObject go = Obj("Stones", typeof(Animator), typeof(BoxCollider));
            stones = go.AddComponent<Stones>();
            stones.stones = go;
            stones.bird = Obj("Bird");
            Scenes.Child(stones.bird, "Body").AddComponent<Animator>();
            stones.shake = go.AddComponent<AudioSource>();
            stones.shake.clip = Level.Clip("Shake");
            stones.destroy = go.AddComponent<AudioSource>();
            stones.destroy.clip = Level.Clip("Crash");
            stones.destroy.enabled = false;
            l.MissionComplete = false;
        });
        GameObject bird = stones.bird;
        for (int i = 0; i < 3; i++) Engine.Collide(Level.NewBall(Ball.Type.ExplodingBall).gameObject, stones.gameObject);
        Assert.Equal(2, Engine.Sounds.Count(s => s == "Shake"));
        Engine.Step();
        Assert.True(stones.GetComponent<Animator>().GetBool("Fall"));
        Assert.True(bird.GetComponentInChildren<Animator>().GetBool("Fall"));
        Assert.False(stones.GetComponent<BoxCollider>().enabled);
        Assert.Contains("Crash", Engine.Sounds);

        Engine.Run(2f);
        Assert.True(level.MissionComplete);
        Assert.False(bird);
        Assert.False(stones);
        Engine.Run(2.1f);
        Assert.Equal(101, level.summaryLayer.transform.position.y, 2);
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
            machine.window = new List<GameObject> { Obj("Window0", typeof(SpriteRenderer)), Obj("Window1", typeof(SpriteRenderer)) };
            machine.window.ForEach(w => w.GetComponent<SpriteRenderer>().enabled = false);
        });
        GameObject shot = Obj("BallGreen", typeof(BoxCollider));
        Engine.Trigger(Level.NewBall(Ball.Type.Red).gameObject, machine.destrBall.gameObject);
        Engine.Step();
        Assert.Null(machine.animationComponent.playing);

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
            Engine.Trigger(shot, machine.gameObject, "OnTriggerExit");
        }
        Assert.True(level.MissionComplete);

        PipeGreenColiderDetecting detector = Obj("Detector", typeof(BoxCollider)).AddComponent<PipeGreenColiderDetecting>();
        Hit(detector.gameObject);
        Assert.True(detector.ballInside);
    }
}
