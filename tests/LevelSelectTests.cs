/*
 * Checks which buttons on the level select screens open their level: the main list of levels 101
 * to 145, and the Christmas holiday list. Saved progress is written first through UserDataManager.
 * Select builds a scene whose buttons are children named by level ID. Opens clicks one of them and
 * reports whether that level's scene is loaded 0.6 seconds later.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectTests : GameTest
{
    static void Records(params int[] ids)
    {
        // Saves one record per ID, each with the same values 10 and 20, before the scene loads.
        // With 101 and 102 saved, 103 opens and 104 stays shut.
        var user = new UserDataManager();
        foreach (int id in ids) user.UserDataList.Add(new UserDataManager.UserData(id, 10, 20));
        user.Save();
    }

    /// <summary>The select scene with one button a level, named by the level's ID.</summary>
    static T Select<T>(string scene, int[] ids, GameController.eGameVersion version = GameController.eGameVersion.Full, int lastFreeLevelID = 109) where T : LevelSelectController =>
        Scene(scene, () =>
        {
            T select = new GameObject(scene).AddComponent<T>();
            // Button names are the level IDs as text, which is how Opens finds them.
            select.levelButtons = ids.Select(id => Scenes.Child(select.gameObject, id.ToString()).AddComponent<UIButton>()).ToList();
            return select;
        }, version, lastFreeLevelID);

    static bool Opens(LevelSelectController select, int id)
    {
        Engine.Click(select.levelButtons.Find(b => b.name == id.ToString()).gameObject);
        // 0.6 seconds covers the loading layer, which the first test sees at full scale after 0.5
        // seconds and which has given way to the level by 0.6.
        Engine.Run(0.6f);
        return Application.loadedLevelName == "Level" + id;
    }

    static readonly int[] MainLevels = Enumerable.Range(101, 45).ToArray();

    [Fact]
    public void AReachedLevelOpensWithTheLoadingLayer()
    {
        Records(101, 102);
        LevelSelectController select = Select<LevelSelectController>("LevelSelect", MainLevels);
        Assert.Same(select, GameController.Instance.LevelSelectController);

        // Index 2 is level 103, the first one after the two saved records.
        Engine.Click(select.levelButtons[2].gameObject);
        Engine.Run(0.5f);
        Assert.Equal(1, GameController.Instance.LoadingLayer.transform.localScale.x, 2);
        Engine.Run(0.1f);
        Assert.Equal("Level103", Application.loadedLevelName);
    }

    [Fact]
    public void LevelsNotReachedAndPastTheLastFreeLevelStayShut()
    {
        Records(101, 102);
        LevelSelectController select = Select<LevelSelectController>("LevelSelect", MainLevels);
        Assert.False(Opens(select, 104));
        Assert.False(Opens(select, 110));
        Assert.True(Opens(select, 101));

        Engine.Reset();
        Records(101, 102, 103, 104);
        // With 101 to 104 saved but the last free level at 102 in the in-app build, 103 stays shut
        // even though a record of it exists.
        select = Select<LevelSelectController>("LevelSelect", MainLevels, GameController.eGameVersion.InAppPurchase, 102);
        Assert.False(Opens(select, 103));
        Assert.True(Opens(select, 102));
    }

    [Fact]
    public void HolidaySelectOpensTheReachedHolidayLevelsUnpurchased()
    {
        Records(901);
        // In the unpurchased in-app build, 902 opens after the saved 901, while 903 stays shut.
        HolidaySelectLevel select = Select<HolidaySelectLevel>("Christmas", new[] { 901, 902, 903 }, GameController.eGameVersion.InAppPurchase);
        Assert.Same(select, GameController.Instance.HolidaySelectLevelController);

        Assert.False(Opens(select, 903));
        Assert.True(Opens(select, 902));
    }

    [Fact]
    public void EscapeReturnsToTheMainMenu()
    {
        Select<LevelSelectController>("LevelSelect", MainLevels);
        // Escape on the select screen loads MainMenu within 0.6 seconds.
        Engine.KeyUp(KeyCode.Escape);
        Engine.Run(0.6f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
