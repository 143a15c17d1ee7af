/*
 * Checks how the in-app purchase build gates play after the last free level. It covers which ended
 * levels bring in the buy window, how the Buy button picks a payment panel by UI language, and
 * that only a purchase the store confirms unlocks the full version and is kept in PlayerPrefs.
 * Each level test ends a level through Ended. Purchased writes the same FullVersion value that a
 * confirmed purchase is later checked to have stored.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class FullVersionTests : GameTest
{
    const GameController.eGameVersion InApp = GameController.eGameVersion.InAppPurchase;

    static LevelController Ended(int id, GameController.eGameVersion version)
    {
        // Stopping the pipe machine in setup keeps balls from dropping while the level runs to its
        // end. The 2.5 seconds after Finish give the summary or buy window time to slide in.
        LevelController level = Level.Running(id, l => l.pipeMachine.isStop = true, version);
        // Set after the scene is built, because Level.Build leaves Scene's default of 109, under
        // which 102 would not be the last free level.
        GameController.Instance.lastFreeLevelID = 102;
        Level.Finish(level, 70);
        Engine.Run(2.5f);
        return level;
    }

    static void Purchased() => PlayerPrefs.SetFloat("FullVersion", 0.5241f);

    [Fact]
    public void TheLastFreeLevelShowsTheBuyWindowUnlessPurchasedOrFull()
    {
        // Level 102 in the in-app build brings the buy window to y 140, while the summary layer
        // stays at 0.
        LevelController level = Ended(102, InApp);
        Assert.Equal(140, level.buyWindow.transform.position.y, 2);
        Assert.Equal(0, level.summaryLayer.transform.position.y);

        // Each case avoids the buy window in one way: an earlier level, the full build, or a
        // purchase already stored. In each of them the summary slides in to 101 instead.
        foreach (var (id, version, buy) in new[] { (101, InApp, false), (102, GameController.eGameVersion.Full, false), (102, InApp, true) })
        {
            // clearPrefs wipes the purchase stored by the previous case before this case decides
            // whether to store one.
            Engine.Reset(clearPrefs: true);
            if (buy) Purchased();
            level = Ended(id, version);
            Assert.Equal(101, level.summaryLayer.transform.position.y, 2);
            Assert.NotEqual(140, level.buyWindow.transform.position.y);
        }
    }

    [Fact]
    public void BuyOpensThePaymentPanelByLanguageAndTheSummaryWithoutNext()
    {
        // The UI culture is process-wide, so the finally block restores it for later tests.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            foreach (string language in new[] { "en-GB", "pl-PL" })
            {
                Engine.Reset(clearPrefs: true);
                // The culture is set before the level loads. After Buy, pl-PL shows
                // PanelController and en-GB shows PanelControllerEng.
                CultureInfo.CurrentUICulture = new CultureInfo(language);
                LevelController level = Ended(102, InApp);
                Engine.Click(level.buyWindow.buyButton.gameObject);
                Engine.Run(2.5f);
                // After Buy, the window slides off to 1160 and the summary comes in at 101 with
                // its next button off.
                Assert.Equal(1160, level.buyWindow.transform.position.y, 2);
                Assert.Equal(language == "pl-PL", level.buyWindow.PanelController.gameObject.activeSelf);
                Assert.Equal(language == "en-GB", level.buyWindow.PanelControllerEng.gameObject.activeSelf);
                Assert.Equal(101, level.summaryLayer.transform.position.y, 2);
                Assert.False(level.summaryLayer.nextButton.gameObject.activeSelf);
            }
        }
        finally { CultureInfo.CurrentUICulture = culture; }
    }

    [Fact]
    public void OnlyAPurchaseTheStoreConfirmsUnlocksTheFullVersion()
    {
        LevelController level = Ended(102, InApp);
        // GameTest clears AnswersPaid, so neither this press nor the summary's full-version button
        // changes anything, and the game stays unpurchased.
        level.buyWindow.buyfullversion.ButtonPressed();
        Engine.Click(level.summaryLayer.buyFullVersionButton.gameObject);
        Assert.True(GameController.IsGameNotPurchased());

        // Once the store answers paid, one press unlocks. The value is then read back after an
        // Engine.Reset called without clearPrefs: true, so it is shown to last past the reset.
        BillingService.AnswersPaid = true;
        level.buyWindow.buyfullversion.ButtonPressed();
        Assert.False(GameController.IsGameNotPurchased());
        Engine.Reset();
        Assert.Equal(0.5241f, PlayerPrefs.GetFloat("FullVersion"));
    }

    [Fact]
    public void BuyButtonsShowUntilPurchasedAndOpenThePanelByLanguage()
    {
        // Each call builds the main menu and adds a ButtonBuyFullVersion. Whether that button
        // stays active shows whether it sees a stored purchase.
        System.Func<ButtonBuyFullVersion> menuWithBuyButton = () =>
        {
            Scenes.MainMenu();
            return new GameObject("Buy").AddComponent<ButtonBuyFullVersion>();
        };
        Assert.True(Scene("MainMenu", menuWithBuyButton).gameObject.activeSelf);
        Purchased();
        Assert.False(Scene("MainMenu", menuWithBuyButton).gameObject.activeSelf);

        // Both panels start inactive, so the click alone shows which one opens. Under the culture
        // the tests start with, the English panel is expected.
        BuyFullVersionButton button = Scenes.Fill(new GameObject("BuyButton").AddComponent<BuyFullVersionButton>());
        button.PaymantPanelController.gameObject.SetActive(false);
        button.EngPaymentPanelController.gameObject.SetActive(false);
        Engine.Click(button.gameObject);
        Assert.True(button.EngPaymentPanelController.gameObject.activeSelf);
        Assert.False(button.PaymantPanelController.gameObject.activeSelf);
    }
}
