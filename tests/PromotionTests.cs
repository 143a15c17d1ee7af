/*
 * Tests for the cross-promotion button, the localized ad, the like and rate links and the reporter
 * GUI, all driven through the Engine harness inherited from GameTest. Objects are built inside
 * Engine.Build, clicked with Engine.Click, and the addresses they open are read back from
 * Engine.Urls. Tests that change process-wide or static state, such as game availability and the
 * UI culture, restore it in finally blocks so that later tests start from the defaults.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PromotionTests : GameTest
{
    /// <summary>
    /// actualGame is assigned inside the same lambda that adds the component, so it is set as part
    /// of the build; the captured local carries the new instance out of the lambda.
    /// </summary>
    static CrossPromotionButton Promotion()
    {
        CrossPromotionButton button = null;
        Engine.Build(() => (button = new GameObject("Promotion").AddComponent<CrossPromotionButton>()).actualGame = Games.ChalkBalls);
        return button;
    }

    [Fact]
    public void CrossPromotionShowsAnotherAvailableGameAndOpensItsShopPage()
    {
        // The game offered is expected to vary between builds, so ten are checked. Each must offer
        // one of the other three games, never ChalkBalls itself, and its click must open the shop
        // address formed by dropping "Icon" from the sprite name, e.g. "FarmDaysIcon" gives
        // ".../shop/FarmDays".
        for (int i = 0; i < 10; i++)
        {
            CrossPromotionButton button = Promotion();
            string shown = button.GetComponent<Image>().sprite.name;
            Assert.Contains(shown, new[] { "BlockTowerIcon", "FarmDaysIcon", "WordGardenIcon" });
            Engine.Click(button.gameObject);
            Assert.Equal("http://www.studio.example/shop/" + shown.Replace("Icon", ""), Engine.Urls.Last());
        }

        // Availability flags are static, so they are snapshotted by index here and written back in
        // the finally block.
        bool[] available = AppsData.gamesInfo.Select(g => g.available).ToArray();
        try
        {
            // Only the current game stays available, which leaves nothing to promote.
            foreach (AppsData.GameInfo game in AppsData.gamesInfo) game.available = game.name == "ChalkBalls";
            CrossPromotionButton alone = Promotion();
            Engine.Step();
            // A destroyed Unity object converts to false, so after one step the button must have
            // removed itself.
            Assert.False(alone);
        }
        finally
        {
            for (int i = 0; i < available.Length; i++) AppsData.gamesInfo[i].available = available[i];
        }
    }

    [Fact]
    public void LocalizedAdsShowAPolishAdOrThePublishersGames()
    {
        // CurrentUICulture is process-wide, so it is saved here and restored in the finally block.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            foreach (string language in new[] { "pl-PL", "en-US" })
            {
                CultureInfo.CurrentUICulture = new CultureInfo(language);
                LotteryLocalizedAdsScript ads = null;
                Engine.Build(() =>
                {
                    GameObject go = new GameObject("Ads");
                    go.AddComponent<Image>();
                    ads = go.AddComponent<LotteryLocalizedAdsScript>();
                    // The five sprites are named Ad0 to Ad4, so the shown sprite name identifies
                    // which ad was chosen.
                    ads.LocalizedAds = Enumerable.Range(0, 5).Select(i => new Sprite { name = "Ad" + i }).ToArray();
                    go.AddComponent<Button>().onClick.AddListener(ads.OnClickInAd);
                });
                string shown = ads.GetComponent<Image>().sprite.name;
                Engine.Click(ads.gameObject);
                // For Polish, the third segment of the single opened URL, after splitting on '/'
                // and '.', must name one site when Ad3 is shown and another site for every other
                // ad; any other language must show Ad4 and open the publisher's games page.
                if (language == "pl-PL")
                    Assert.Equal(shown == "Ad3" ? "worldlotteryclub" : "affiliateempire", Assert.Single(Engine.Urls).Split('/', '.')[2]);
                else
                    Assert.Equal(("Ad4", "http://www.studio.example/games/"), (shown, Assert.Single(Engine.Urls)));
                // Clearing keeps Assert.Single valid for the next language.
                Engine.Urls.Clear();
            }
        }
        finally { CultureInfo.CurrentUICulture = culture; }
    }

    [Fact]
    public void LikeAndRateOpenTheirPagesAndAreRemembered()
    {
        Assert.False(SomethingFor.IsLiked() || SomethingFor.IsRated());
        SomethingFor.OpenLike(Games.ChalkBalls);
        Assert.True(SomethingFor.IsLiked());
        Assert.False(SomethingFor.IsRated());
        // Each call opens one page, and Engine.Urls keeps them in call order.
        SomethingFor.OpenRate(Games.FarmDays);
        Assert.Equal(new[] { "https://www.facebook.com/ChalkBallsExample/", "http://www.studio.example/rate/FarmDays" }, Engine.Urls);
        // Both flags must still read true after Engine.Reset, so they come from stored data and
        // not only from memory.
        Engine.Reset();
        Assert.True(SomethingFor.IsLiked() && SomethingFor.IsRated());
    }

    [Fact]
    public void ReporterGuiDrawsThroughTheReporterOnItsObject()
    {
        GameObject go = new GameObject("Reporter");
        Reporter reporter = go.AddComponent<Reporter>();
        go.AddComponent<ReporterGUI>();
        // Running 0.05 seconds must produce exactly three draws, each reaching the Reporter on the
        // same object through ReporterGUI.
        Engine.Run(0.05f);
        Assert.Equal(3, reporter.drawCount);
    }
}
