/*
 * Tests the end-of-level summary. Finished starts a level through the Level helpers with its pipe
 * machine stopped and ends it with a given score. Each test then advances time with Engine.Run and
 * checks the counting score, the medals, the stored records, navigation, ads, analytics and the
 * highscore upload. Records and chapter progress are checked both on GameController.Instance's
 * manager and, after Engine.Reset, on a freshly read UserDataManager.
 */
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;

public class SummaryTests : GameTest
{
    /// <summary>
    /// By default this plays level 101 in the full version; pipeMachine.isStop is set before the
    /// level is finished with the given score.
    /// </summary>
    static SummaryLayer Finished(int earned, int id = 101, GameController.eGameVersion version = GameController.eGameVersion.Full)
    {
        LevelController level = Level.Running(id, l => l.pipeMachine.isStop = true, version);
        return Level.Finish(level, earned);
    }

    [Fact]
    public void PointsCountUpOnRealTimeAndShowTheMedalsPassed()
    {
        SummaryLayer summary = Finished(70);
        // With timeScale at zero the summary must still animate, so it has to run on unscaled
        // time.
        Time.timeScale = 0;
        Engine.Run(2.1f);
        Assert.Equal(101, summary.transform.position.y, 2);
        Engine.Run(1f);
        Assert.True(summary.scoreBall1.isVisible);
        Assert.False(summary.scoreBall2.isVisible);
        // One second later the count is part way through, between 30 and 59, with only the first
        // medal showing.
        Assert.InRange(int.Parse(summary.finalScoreText.text), 30, 59);

        // After 4.6 seconds in total the count has reached 70: two medals are shown, each with a
        // Bonus sound, and the third is not.
        Engine.Run(1.5f);
        Assert.Equal("70", summary.finalScoreText.text);
        Assert.True(summary.scoreBall2.isVisible);
        Assert.False(summary.scoreBall3.isVisible);
        Assert.Equal(1, summary.scoreBall2.ballContainer.transform.localScale.x, 2);
        Assert.Equal(2, Engine.Sounds.Count(s => s == "Bonus"));
        Assert.Equal("Well done!", summary.summaryText.text);
        Assert.Equal(0.9f, summary.highscoreGO.transform.localScale.x, 2);
    }

    [Fact]
    public void ALevelBelowBronzeOrWithoutMissionFails()
    {
        // A score of 20 earns no medal on level 101, which fails the level and hides the Next
        // button.
        SummaryLayer summary = Finished(20);
        Engine.Run(3f);
        Assert.Equal("Fail!", summary.summaryText.text);
        Assert.False(summary.scoreBall1.isVisible);
        Assert.False(summary.nextButton.gameObject.activeSelf);

        // With MissionComplete cleared, even a score of 95 fails.
        LevelController level = Level.Running(102, l => l.MissionComplete = false);
        summary = Level.Finish(level, 95);
        Engine.Run(3f);
        Assert.Equal("Fail!", summary.summaryText.text);
    }

    [Fact]
    public void RecordsAreAddedOnceAndReplacedOnlyByABetterScoreAndCountOnceInTheTotal()
    {
        Finished(70);
        Engine.Reset();
        var user = new UserDataManager();
        user.Read();
        Assert.Equal(70, user.GetUserData(101).Points);

        // The lower score of 50 leaves the record at 70; the higher 90 replaces it without adding
        // a second entry.
        Finished(50);
        Assert.Equal(70, GameController.Instance.UserDataManager.GetUserData(101).Points);
        Finished(90);
        Engine.Reset();
        user.Read();
        Assert.Equal(90, user.GetUserData(101).Points);
        Assert.Single(user.UserDataList);

        Finished(10, 105);
        Assert.Equal(10, GameController.Instance.UserDataManager.GetUserData(104).Points);
        Finished(5, 105);
        // The total is 90 + 10 = 100, because the later 5 does not replace the earlier 10.
        Assert.Equal(100, GameController.Instance.UserDataManager.GetTotalPoints());
    }

    [Fact]
    public void NextGoesToTheNextLevelOrLevelSelectAndRaisesTheChapterButNeverLowersIt()
    {
        // Level 109 ends the first chapter, so Next loads Level110 and the saved ChapterReached
        // rises to 1.
        SummaryLayer summary = Finished(70, 109);
        Engine.Run(3f);
        Engine.Click(summary.nextButton.gameObject);
        Engine.Run(1.1f);
        Assert.Equal("Level110", Application.loadedLevelName);
        Engine.Reset();
        var user = new UserDataManager();
        user.Read();
        Assert.Equal(1, user.ChapterReached);

        // 145 is the last regular level (137 + 8), so Next goes back to LevelSelect.
        summary = Finished(70, 145);
        Engine.Run(3f);
        Engine.Click(summary.nextButton.gameObject);
        Engine.Run(1.1f);
        Assert.Equal("LevelSelect", Application.loadedLevelName);

        Engine.Reset();
        // With chapter 4 already reached, finishing level 118 must leave it at 4, both in memory
        // and in storage.
        user.ChapterReached = 4;
        user.Save();
        summary = Finished(70, 118);
        Engine.Run(3f);
        Engine.Click(summary.nextButton.gameObject);
        Engine.Run(1.1f);
        Assert.Equal(4, GameController.Instance.UserDataManager.ChapterReached);
        Engine.Reset();
        user.Read();
        Assert.Equal(4, user.ChapterReached);
    }

    [Fact]
    public void ReplayAndMenuLeaveTheSummaryAndHideTheBanner()
    {
        SummaryLayer summary = Finished(70);
        Engine.Run(3f);
        // The summary shows the banner, hides the video-ad button and sends events for the level
        // and the score earned.
        Assert.True(AdManager.instance.bannerShown);
        Assert.False(summary.watchVideoAdsButton.gameObject.activeSelf);
        Assert.Contains("Users:Level=101", GameAnalyticsSDK.GameAnalytics.Events);
        Assert.Contains("Score:TotalPointsEarned=70", GameAnalyticsSDK.GameAnalytics.Events);

        Engine.Click(summary.replayButton.gameObject);
        Engine.Run(1.1f);
        Assert.Equal("Level101", Application.loadedLevelName);
        Assert.False(AdManager.instance.bannerShown);

        summary = Finished(70);
        Engine.Click(summary.levelSelectButton.gameObject);
        Engine.Run(1f);
        Assert.Equal("LevelSelect", Application.loadedLevelName);

        // Level 902 belongs to the holiday chapter, so the level-select button loads the Christmas
        // scene.
        summary = Finished(70, 902);
        Engine.Click(summary.levelSelectButton.gameObject);
        Engine.Run(1f);
        Assert.Equal("Christmas", Application.loadedLevelName);
    }

    [Fact]
    public async System.Threading.Tasks.Task TheTotalReachesTheHighscoreServerAndAMissingServerIsOnlyLogged()
    {
        // With no server listening, the update must complete without throwing.
        await new HighscoreService().UpdateScoreAsync("Ann", 5);

        // The server listens on the address read from the Settings/HighscoreServer resource.
        using var server = new HighscoreServer(Resources.Load<TextAsset>("Settings/HighscoreServer").text.Trim());
        // A stored 30 points on level 102, plus 70 on level 101, give the total of 100 expected
        // under the name "Player".
        new UserDataManager { UserDataList = { new UserDataManager.UserData(102, 30, 60) } }.Save();
        Finished(70);
        var clock = Stopwatch.StartNew();
        while (!server.Scores.ContainsKey("Player") && clock.ElapsedMilliseconds < 10000) System.Threading.Thread.Sleep(20);
        Assert.Equal(100, server.Scores["Player"]);
    }
}
