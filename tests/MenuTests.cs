/*
 * Drives the main menu scene through a simulated engine and checks its slide animations, scene
 * loads, opened links and stored settings. Each test first builds the menu with Menu(). It then
 * clicks buttons or sends keys, moves time forward with Engine.Run or Engine.Step, and asserts
 * positions, scales, sprite names and flags. Tests about launches or persistence call Engine.Reset
 * and build the menu again, so what they assert afterwards is the state that carries over the
 * reset, such as PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static float Y(Component c) => c.transform.position.y;
    /// <summary>
    /// A value of 0 is how these tests check that a button or text has been scaled out of view.
    /// </summary>
    static float ScaleX(Component c) => c.transform.localScale.x;

    /// <summary>
    /// Waits 1.5 s of simulated time after loading so the opening animations have finished, and
    /// every later wait in a test is measured from this settled state.
    /// </summary>
    static MainMenuController Menu()
    {
        MainMenuController menu = Scene("MainMenu", Scenes.MainMenu);
        Engine.Run(1.5f);
        return menu;
    }

    [Fact]
    public void PlaySlidesTheMenuAwayAndLoadsLevelSelect()
    {
        MainMenuController menu = Menu();
        // 395 is the logo's resting height once the intro is over, and the later checks for 940
        // show it has moved away from that spot.
        Assert.Equal(395, menu.FreddyLogo.transform.position.y, 2);

        Engine.Click(menu.PlayButton.gameObject);
        // After 0.6 s the slide-out has finished but the scene is still MainMenu; LevelSelect is
        // loaded only after 0.2 s more (0.8 s in total), so the load waits for the animation.
        Engine.Run(0.6f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(940, menu.FreddyLogo.transform.position.y, 2);
        Assert.Equal(-780, Y(menu.SettingsButton), 2);

        Engine.Run(0.2f);
        Assert.Equal("LevelSelect", Application.loadedLevelName);
    }

    [Fact]
    public void HolidayButtonAsksToRateAndLikeUntilBothMarkersAreStored()
    {
        MainMenuController menu = Menu();
        SpriteRenderer sprite = menu.PlayChristmasButton.GetComponent<SpriteRenderer>();
        Assert.Equal("Locked", sprite.sprite.name);

        Engine.Click(menu.PlayChristmasButton.gameObject);
        // The first click on the locked button opens the tutorial window, which stands at 249; its
        // play button sends it to 1160 within 0.9 s.
        Engine.Run(1.3f);
        Assert.Equal(249, Y(menu.tutorialWindow), 2);
        Engine.Click(menu.tutorialWindow.playButton.gameObject);
        Engine.Run(0.9f);
        Assert.Equal(1160, Y(menu.tutorialWindow), 2);

        // Only the first key is stored here and the button stays Locked; it turns Unlocked only
        // once both keys are present, and a single Step after each write is enough for the sprite
        // to show the change.
        PlayerPrefs.SetFloat("XmasLevelRate", 0.221194f);
        Engine.Step();
        Assert.Equal("Locked", sprite.sprite.name);
        PlayerPrefs.SetFloat("XmasLevelFb", 0.941122f);
        Engine.Step();
        Assert.Equal("Unlocked", sprite.sprite.name);

        // Once unlocked, the same button loads the Christmas scene after 0.8 s instead of opening
        // the tutorial window.
        Engine.Click(menu.PlayChristmasButton.gameObject);
        Engine.Run(0.8f);
        Assert.Equal("Christmas", Application.loadedLevelName);
    }

    [Fact]
    public void MoreShowsShareAndRateWhichUnlockTheHolidayButton()
    {
        MainMenuController menu = Menu();
        Engine.Click(menu.MoreButton.gameObject);
        Engine.Run(0.3f);
        Assert.Equal(-260, Y(menu.MoreShareButton), 2);
        Assert.Equal(-420, Y(menu.MoreShareRateButton), 2);
        Assert.Equal(1, menu.MoreButtonHideSprite.alpha);

        // Both links open in click order within one frame, and using them unlocks the holiday
        // button without the test writing any key itself.
        Engine.Click(menu.MoreShareButton.gameObject);
        Engine.Click(menu.MoreShareRateButton.gameObject);
        Engine.Step();
        Assert.Equal(new[] { "https://www.facebook.com/ExampleGamePage/", "http://www.studio.example/rate/ChalkBalls" }, Engine.Urls);
        Assert.Equal("Unlocked", menu.PlayChristmasButton.GetComponent<SpriteRenderer>().sprite.name);

        // A second click on More collapses the panel: the share button drops to -580 and the rate
        // button shrinks to scale 0.
        Engine.Click(menu.MoreButton.gameObject);
        Engine.Run(0.3f);
        Assert.Equal(-580, Y(menu.MoreShareButton), 2);
        Assert.Equal(0, ScaleX(menu.MoreShareRateButton), 2);

        // Escape on the bare main menu asks to quit; after the reset the holiday button is still
        // Unlocked, so the unlock was stored rather than held in memory.
        Engine.KeyUp(KeyCode.Escape);
        Engine.Step();
        Assert.True(Engine.QuitRequested);
        Engine.Reset();
        menu = Menu();
        Assert.Equal("Unlocked", menu.PlayChristmasButton.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void SoundButtonTurnsMusicAndEffectsTogetherAndTheFlagOutlivesARestart()
    {
        MainMenuController menu = Menu();
        AudioSource music = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();
        Engine.Click(menu.SettingsButton.gameObject);
        Engine.Run(0.3f);
        Assert.Equal(-420, Y(menu.SoundButton), 2);

        // Each click switches music and effects together and swaps the two sprite alphas, with no
        // time passing, so the toggle takes effect inside the click.
        Engine.Click(menu.SoundButton.gameObject);
        Assert.False(GameController.Instance.MusicPlayer.Enabled);
        Assert.True(music.mute);
        Assert.False(GameController.Instance.UserDataManager.SoundEffects);
        Assert.Equal(1, menu.SoundOffSprite.alpha);
        Assert.Equal(0, menu.SoungOnSprite.alpha);

        Engine.Click(menu.SoundButton.gameObject);
        Assert.True(GameController.Instance.MusicPlayer.Enabled);
        Assert.False(music.mute);
        Assert.True(GameController.Instance.UserDataManager.SoundEffects);
        Assert.Equal(1, menu.SoungOnSprite.alpha);

        // The third click leaves sound off; after the reset the stored flag is still false and the
        // new MusicPlayer starts muted.
        Engine.Click(menu.SoundButton.gameObject);
        Engine.Reset();
        Menu();
        Assert.False(GameController.Instance.UserDataManager.SoundEffects);
        Assert.True(GameObject.Find("MusicPlayer").GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void CreditsShowTheStudioPanelWithItsLinksAndBackOrEscapeReturn()
    {
        MainMenuController menu = Menu();
        // Opening the studio panel lifts the logo to 940, shrinks Play to 0 and brings BackButton
        // down to 625 within 1 s.
        Engine.Click(menu.MTGamesButton.gameObject);
        Engine.Run(1f);
        Assert.Equal(940, menu.FreddyLogo.transform.position.y, 2);
        Assert.Equal(0, ScaleX(menu.PlayButton), 2);
        Assert.Equal(625, Y(menu.BackButton), 2);

        foreach (UIButton link in new[] { menu.MTWWWButton, menu.MTFacebookButton, menu.MTTwitterButton, menu.MTYouTubeButton })
            Engine.Click(link.gameObject);
        Assert.Equal(new[] { "http://www.studio.example/", "https://www.facebook.com/ExampleStudioGames/", "https://twitter.com/ExampleStudio", "https://www.youtube.com/channel/YOUTUBE_CHANNEL_ID" }, Engine.Urls);

        // Back reverses every part of the panel within 1.5 s: logo at 395, BackButton at 725 and
        // credits text at scale 0.
        Engine.Click(menu.BackButton.gameObject);
        Engine.Run(1.5f);
        Assert.Equal(395, menu.FreddyLogo.transform.position.y, 2);
        Assert.Equal(725, Y(menu.BackButton), 2);
        Assert.Equal(0, ScaleX(menu.MTGamesCreditsText.transform), 2);

        Engine.Click(menu.MTGamesButton.gameObject);
        Engine.Run(1f);
        // Escape while the panel is open works like Back and does not quit; only a second Escape
        // on the bare menu requests quit.
        Engine.KeyUp(KeyCode.Escape);
        Engine.Run(1.5f);
        Assert.Equal(395, menu.FreddyLogo.transform.position.y, 2);
        Assert.False(Engine.QuitRequested);

        Engine.KeyUp(KeyCode.Escape);
        Engine.Step();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void RankingIsSentBackToTheMainMenu()
    {
        MainMenuController menu = Menu();
        Engine.Click(menu.RatingButton.gameObject);
        Engine.Run(0.8f);

        Assert.Equal("MainMenu", Application.loadedLevelName);
        // The old controller now compares false because it was destroyed, and a fresh
        // MainMenuController is registered with no RankingController, so the ranking scene sends
        // the player straight back.
        Assert.False(menu);
        Assert.True(GameController.Instance.MainMenuController);
        Assert.Null(GameController.Instance.RankingController);
    }

    [Fact]
    public void RemindWindowSlidesInOnEveryThirdLaunchUntilRated()
    {
        RemindWindow remind = null;
        // Over six launches the window is active and at 249 only when the launch number is
        // divisible by three, that is on launches 3 and 6.
        for (int launch = 1; launch <= 6; launch++)
        {
            Engine.Reset();
            // This static flag is cleared so that each pass counts as a fresh launch; the extra
            // Menu() call below leaves it set and is not counted.
            RemindWindow.isApplicationStarted = false;
            Menu();
            remind = GameObject.Find("RemindWindow").GetComponent<RemindWindow>();
            Engine.Run(1f);
            Assert.Equal(launch % 3 == 0, remind.blockArea.gameObject.activeSelf);
            Assert.Equal(launch % 3 == 0 ? 249 : 0, Y(remind), 2);

            if (launch == 3)
            {
                Engine.Click(remind.playButton.gameObject);
                Assert.Equal("http://www.studio.example/rate/ChalkBalls", Assert.Single(Engine.Urls));
                // A return to the menu in the same run is not a launch.
                Menu();
                // The open counter is 0 after the third launch's prompt, and launch 6 still
                // prompts, so pressing the rate button does not end the reminders by itself.
                Assert.Equal(0, PlayerPrefs.GetInt("ApplicationOpen"));
            }
        }

        // Tapping the dark block area dismisses the window: it slides to 1160 and the block area
        // is deactivated.
        Engine.Click(remind.blockArea.gameObject);
        Engine.Run(1f);
        Assert.Equal(1160, Y(remind), 2);
        Assert.False(remind.blockArea.gameObject.activeSelf);

        // Launch 9 is again divisible by three, yet with this key stored no window is active, so
        // the stored key is what stops the reminders.
        PlayerPrefs.SetFloat("XmasLevelRate", 0.221194f);
        for (int launch = 7; launch <= 9; launch++)
        {
            PlayerPrefs.Save();
            Engine.Reset();
            RemindWindow.isApplicationStarted = false;
            Menu();
        }
        Engine.Run(1f);
        Assert.False(GameObject.Find("RemindWindow").GetComponent<RemindWindow>().blockArea.gameObject.activeSelf);
    }
}
