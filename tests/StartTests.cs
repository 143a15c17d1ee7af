/*
 * Tests the start-up path and the data behind it. The splash screen must hand over to the main
 * menu with its music playing. UserDataManager must round-trip settings and level records through
 * Save and Read across Engine.Reset, and GameDataManager must read the expected chapters and
 * levels from its data file. Fresh managers are created for each check, so the values come from
 * storage or the data file rather than from a shared instance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SplashScreenLeadsToTheMainMenuWithItsMusic()
    {
        // The MainMenu scene is registered before the splash screen loads, because the splash
        // moves to it unaided during the three seconds run below.
        Engine.Scene("MainMenu", () => Scenes.MainMenu());
        Load("SplashScreen", Scenes.SplashScreen);
        Assert.NotNull(GameController.Instance.SplashScreenController);

        Engine.Run(3);

        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(GameController.Instance.MainMenuController);
        Assert.True(GameObject.Find("Game"));
        // Exactly one sound, the main menu's, has played.
        Assert.Equal(new[] { "MainMenu" }, Engine.Sounds);
        Assert.True(GameObject.Find("MusicPlayer").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void UserDataIsReadBackAfterARestart()
    {
        var user = new UserDataManager();
        user.Read();
        // These are the defaults on empty storage: sound and music on, chapter 0 and no record for
        // level 101.
        Assert.True(user.SoundEffects);
        Assert.True(user.BackgroundMusic);
        Assert.Equal(0, user.ChapterReached);
        Assert.Null(user.GetUserData(101));

        user.UserDataList.Add(new UserDataManager.UserData(101, 40, 90));
        user.UserDataList.Add(new UserDataManager.UserData(102, 25, 60));
        user.ChapterReached = 2;
        user.PlayerName = "Ann";
        user.Save();
        // This is set after Save and is still read back as false, so changing SoundEffects is
        // persisted without a further Save.
        user.SoundEffects = false;
        Engine.Reset();

        var again = new UserDataManager();
        again.Read();
        // The total sums Points over all records: 40 + 25 = 65, while MaxPoints for level 101
        // stays 90.
        Assert.Equal(65, again.GetTotalPoints());
        Assert.Equal(90, again.GetUserData(101).MaxPoints);
        Assert.Equal(2, again.ChapterReached);
        Assert.Equal("Ann", again.PlayerName);
        Assert.False(again.SoundEffects);
    }

    [Fact]
    public void LevelReachedIsTheFirstLevelWithoutARecord()
    {
        var data = new GameDataManager();
        data.ReadData();
        ChapterData chapter = data.ChapterDataList[0];
        var user = new UserDataManager();

        // A null chapter gives 0. Otherwise the result is the first level in the chapter with no
        // record: 101 with none, 103 after 101 and 102 are recorded, and when all nine levels 101
        // to 109 have records, the last one, 109.
        Assert.Equal(0, user.GetLevelReached(null));
        Assert.Equal(101, user.GetLevelReached(chapter));
        user.UserDataList.Add(new UserDataManager.UserData(101, 10, 20));
        user.UserDataList.Add(new UserDataManager.UserData(102, 10, 20));
        Assert.Equal(103, user.GetLevelReached(chapter));
        foreach (LevelData level in chapter.LevelDataList)
            user.UserDataList.Add(new UserDataManager.UserData(level.ID, 1, 2));
        Assert.Equal(109, user.GetLevelReached(chapter));
    }

    [Fact]
    public void DataFileHoldsFiveChaptersAndTheHolidayWithMusicAndMedalLimits()
    {
        var data = new GameDataManager();
        data.ReadData();

        // The five regular chapters start nine levels apart at 101, 110, 119, 128 and 137, and the
        // holiday chapter starts at 901 with three levels, giving 5 × 9 + 3 = 48 levels.
        Assert.Equal(new[] { 101, 110, 119, 128, 137, 901 }, data.ChapterDataList.Select(c => c.LevelDataList[0].ID));
        Assert.Equal(new[] { 9, 9, 9, 9, 9, 3 }, data.ChapterDataList.Select(c => c.LevelDataList.Count));
        Assert.Equal(48, data.LevelDataList.Count);
        Assert.All(data.LevelDataList, level =>
        {
            // Medal thresholds must rise strictly with gold at most 100, and every level's music
            // clip must load from Resources/Music.
            Assert.True(level.MinBronze < level.MinSilver && level.MinSilver < level.MinGold && level.MinGold <= 100);
            Assert.NotNull(Resources.Load<AudioClip>("Music/" + level.Music));
        });
    }
}
