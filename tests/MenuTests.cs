/*
 * Exercises the main menu and the village game it leads to, checking printed panels, audio,
 * cameras and service log lines alongside PlayerPrefs and GameManager.State. Start launches the
 * default scene afresh and Run continues the same session. PlayerPrefs written before one Start
 * persist into the next, which the sound and instruction tests rely on. PlayToTheEnd plays five
 * rounds of a half-second draw followed by 5 s each. The purchase tests differ only in whether the
 * product is marked paid before the buy tap.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void StartsAtTheMainMenuWithTheThemeAndEnglishTexts()
    {
        string shown = Start("show");
        Assert.Contains("panel: MainMenu", shown);
        Assert.Contains("audio soundPlayer: volume 0.30, last one-shot Theme", shown);
        Assert.Matches("camera sceneCamera at", shown);
        foreach (string label in new[] { "startButton: Start", "villageButton: Village", "castleButton: Castle",
                                         "horseButton: Highland Run", "normalButton: Normal", "difficultButton: Difficult",
                                         "expertButton: Expert", "pauseMainMenu: Main Menu", "resumeButton: Resume",
                                         "replayButton: Replay" })
            Assert.Contains("button " + label, shown);
        // Any exception printed during start-up fails the test.
        Assert.DoesNotContain("Exception", shown);
    }

    [Fact]
    public void TheSoundToggleMutesAndTheChoiceLastsToTheNextStart()
    {
        // Muting zeroes every listed source and stores GameSound as 0. The next Start reads that
        // value back and shows both toggles Off.
        string off = Start("tap soundButton", "show");
        Assert.Contains("audio soundPlayer: volume 0.00", off);
        Assert.Contains("audio windAudio: volume 0.00", off);
        Assert.Contains("audio CharacterAudioSource: volume 0.00", off);
        Assert.Contains("Flurry: Sound Turned Off", off);
        Assert.Equal(0, PlayerPrefs.GetInt("GameSound"));

        string restarted = Start("show");
        Assert.Contains("toggle soundButton: Off", restarted);
        Assert.Contains("toggle soundButtonPause: Off", restarted);
        Assert.Contains("audio soundPlayer: volume 0.00", restarted);

        // Turning sound back on restores the theme player to 0.30 and the character source to 1.00
        // by the end of the 3.5 s wait.
        string on = Run("tap soundButton", "wait 3.5", "show");
        Assert.Contains("Flurry: Sound Turned On", on);
        Assert.Contains("audio soundPlayer: volume 0.30", on);
        Assert.Contains("audio CharacterAudioSource: volume 1.00", on);
    }

    [Theory]
    [InlineData("tap pauseButton")]
    [InlineData("key Escape")]
    public void PauseHoldsTheGameAndResumeOrMainMenuLeavesIt(string pause)
    {
        // The game is started straight from the normal button, and one shot is loosed before
        // pausing.
        Start("tap normalButton", "press drawButton", "wait 0.5", "release drawButton", "wait 1");
        string paused = Run(pause, "show");
        Assert.Contains("panel: Pause", paused);
        Assert.Contains("toggle soundButtonPause: On", paused);
        Assert.Contains("AdMob: banner hidden", paused);
        // Five seconds into the pause the printed camera is closeUpCamera.
        Assert.Contains("camera closeUpCamera", Run("wait 5", "show"));

        string resumed = Run("tap resumeButton", "wait 3", "show");
        Assert.Contains("panel: GameUI", resumed);
        Assert.Contains("AdMob: banner shown", resumed);
        Assert.Contains("camera firstPersonCamera", resumed);

        // On the Escape path a second Escape from the pause leaves for the main menu; on the
        // button path pauseMainMenu does it.
        string left = Run(pause, pause == "key Escape" ? pause : "tap pauseMainMenu", "show");
        Assert.Contains("panel: MainMenu", left);
        Assert.Contains("camera sceneCamera", left);
        Assert.Contains("MultiNet: button shown", left);
        Assert.Equal(GameManager.GameState.AtMainMenu, GameManager.State);
    }

    [Fact]
    public void TheBackgroundStopsGameTime()
    {
        Start("tap normalButton", "background");
        // A timeScale of 0 stops scaled game time while in the background, and returning to the
        // foreground restores 1.
        Assert.Equal(0, Time.timeScale);
        Run("foreground");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheInstructionsOkStartsTheGameAndCountsItself()
    {
        string first = Start("tap okButton", "show");
        Assert.Contains("panel: GameUI", first);
        Assert.Contains("text roundText: Round 1", first);
        // InstructionsShown counts ok taps: 1 after the first and 2 after the second.
        Assert.Equal(1, PlayerPrefs.GetInt("InstructionsShown"));
        Run("tap okButton");
        Assert.Equal(2, PlayerPrefs.GetInt("InstructionsShown"));
    }

    [Fact]
    public void TheMenuButtonsLeadThroughTheGameTypesAndDifficultiesAndBack()
    {
        Assert.Contains("panel: GameType", Start("tap startButton", "show"));
        Assert.Contains("panel: Difficulty", Run("tap villageButton", "show"));
        Assert.Contains("panel: GameType", Run("tap difficultyBack", "show"));
        Assert.Contains("panel: MainMenu", Run("tap gameTypeBack", "show"));
        // horseButton opens its own panel, and backButtonHorse leads back to GameType.
        Assert.Contains("panel: GameType", Run("tap startButton", "tap horseButton", "tap backButtonHorse", "show"));
        Assert.Contains("panel: GameUI", Run("tap villageButton", "tap normalButton", "show"));
    }

    string PlayToTheEnd()
    {
        // Each round is a 0.5 s draw and a release, then 5 s for the arrow to land and the next
        // round to be set up.
        for (int round = 0; round < 5; round++) Run("press drawButton", "wait 0.5", "release drawButton", "wait 5");
        return Run("show");
    }

    [Fact]
    public void AfterAGameReplayStartsAgainAndMainMenuShowsTheLeaderboardButton()
    {
        Start("tap difficultButton");
        Assert.Contains("panel: GameComplete", PlayToTheEnd());
        string replayed = Run("tap replayButton", "show");
        foreach (string line in new[] { "panel: GameUI", "text roundText: Round 1", "text overlayScore: 0", "camera firstPersonCamera" })
            Assert.Contains(line, replayed);
        Assert.Equal(GameManager.GameState.Playing, GameManager.State);
        Run("wait 3"); // the last game's arrow hands back the draw button
        Assert.Contains("panel: GameComplete", PlayToTheEnd());
        string menu = Run("tap completeMainMenu", "show");
        Assert.Contains("MultiNet: button shown", menu);
        Assert.Contains("panel: MainMenu", menu);
        Assert.Equal(GameManager.GameState.AtMainMenu, GameManager.State);
    }

    [Fact]
    public void UnpaidTheNewModesShowTheLandingPanelAndTheStoreRefuses()
    {
        // The 0.1 s wait comes before the tap. Unpaid, horseButton opens the landing panel and
        // queries the store inventory for the product.
        string shown = Start("wait 0.1", "tap horseButton", "show");
        Assert.Contains("panel: CastleHorseLanding", shown);
        Assert.Contains("GoogleIAB: queryInventory highland_run_castle", shown);
        string bought = Run("tap upgradeButtonCastle", "tap restorePurchasesButtonHorse", "tap castleButton", "show");
        Assert.Contains("GoogleIAB: purchase failed", bought);
        Assert.Contains("panel: CastleHorseLanding", bought);
        // The refused purchase leaves level 0 loaded, and HighlandRun reads 0 because it was never
        // set.
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(0, PlayerPrefs.GetInt("HighlandRun"));
    }

    [Fact]
    public void APaidUpgradeUnlocksRestoresAndLoadsTheNewModesWithoutAds()
    {
        Start("wait 0.1");
        // With the product marked paid before the buy tap, the purchase stores HighlandRun as 1
        // and returns to the main menu with the star shown.
        GoogleIAB.MarkPaidForTest("highland_run_castle");
        string bought = Run("tap upgradeButtonHorse", "wait 0.1", "show");
        Assert.Equal(1, PlayerPrefs.GetInt("HighlandRun"));
        Assert.Contains("Flurry: Highland Run Purchased", bought);
        Assert.Contains("panel: MainMenu", bought);
        Assert.False(GameObject.Find("star").GetComponent<UIButton>().hidden);
        Assert.Equal(Vector3.zero, GameObject.Find("scoreLocation").transform.localPosition);
        Assert.Contains("Flurry: Purchases Restored", Run("tap restorePurchasesButtonCastle", "wait 0.1"));

        // On the next start, with the upgrade stored, no ad service lines are printed, and
        // castleButton loads level 2.
        string restarted = Start("tap normalButton");
        Assert.DoesNotContain("AdMob", restarted);
        Assert.DoesNotContain("ChartBoost", restarted);
        string loading = Run("tap castleButton");
        Assert.Contains("Flurry: Castle Started", loading);
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void UnpaidAGameShowsTheBannerAndTheInterstitialAtItsEnd()
    {
        // Unpaid, both ad services start at launch, an interstitial is cached for the game end and
        // the banner is shown. Leaving a game for the menu shows that interstitial and hides the
        // banner.
        string launch = Start("tap normalButton");
        Assert.Contains("ChartBoost: init", launch);
        Assert.Contains("AdMob: init", launch);
        Assert.Contains("ChartBoost: interstitial cached GameEnd", launch);
        Assert.Contains("AdMob: banner shown", launch);
        string end = Run("tap pauseButton", "tap pauseMainMenu");
        Assert.Contains("ChartBoost: interstitial shown GameEnd", end);
        Assert.Contains("AdMob: banner hidden", end);
    }

    [Fact]
    public void TheLeaderboardIsSetUpAtLaunchHiddenInGamesAndOpens()
    {
        // Start with no commands only launches, so its output is the launch log.
        Assert.Contains("MultiNet: set up, player signed in", Start());
        string scores = Run("tap scoresButton");
        Assert.Contains("Flurry: Scores Checked", scores);
        Assert.Contains("MultiNet: jumpToLeaderboard 0", scores);
        Assert.Contains("MultiNet: dashboard shown", scores);
        // Starting a game hides the leaderboard button.
        Assert.Contains("MultiNet: button hidden", Run("tap expertButton"));
    }

    [Fact]
    public void TheLinksOpenTheirAddresses()
    {
        string opened = Start("tap facebookButton", "tap twitterButton", "tap moreButton", "tap upgradeButton");
        Assert.Contains("OpenURL: http://www.facebook.com/examplestudio", opened);
        Assert.Contains("OpenURL: http://www.twitter.com/examplestudio", opened);
        Assert.Contains("OpenURL: market://search?q=pub:\"Example Developer\"", opened);
        Assert.Contains("OpenURL: http://itunes.apple.com/us/app/example-app/id000000000?mt=8&ls=1", opened);
    }
}
