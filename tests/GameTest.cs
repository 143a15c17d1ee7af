using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine, cleared PlayerPrefs and the game's run-wide state cleared,
/// as at a first launch.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Engine.PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");
        Engine.Reset(clearPrefs: true);
        RemindWindow.isApplicationStarted = false;
        BillingService.AnswersPaid = false;
        GameAnalyticsSDK.GameAnalytics.Events.Clear();
        AdManager.instance.bannerShown = false;
    }

    public void Dispose() => Assert.Empty(Engine.Errors);

    /// <summary>Registers the scene, loads it as the game would and runs its first frame.</summary>
    public static void Load(string scene, Action build)
    {
        Engine.Scene(scene, build);
        Application.LoadLevel(scene);
        Engine.Step();
        Engine.Step();
    }

    /// <summary>Loads a scene whose builder makes the persistent root first when the game has none yet,
    /// as the first scene would hold it.</summary>
    public static T Scene<T>(string name, Func<T> build, GameController.eGameVersion version = GameController.eGameVersion.Full, int lastFreeLevelID = 109)
    {
        T made = default;
        Load(name, () =>
        {
            if (!GameController.Instance) Scenes.Root(version, lastFreeLevelID);
            made = build();
        });
        return made;
    }
}
