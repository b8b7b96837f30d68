/*
 * Drives the menu and game-flow state for the archery scenes. UI button handlers switch the static
 * State, show or hide panels and controls, keep settings and counters in PlayerPrefs, and announce
 * transitions through Messenger broadcasts such as GameStarted and GameCompleted, which other
 * components pick up. A difficulty handler stores gameLevel and then starts play, and GameStarted
 * carries that stored level. Arrow events raised elsewhere show and hide the crosshair and draw
 * button. The Escape key steps back from play to pause, from pause to the main menu, and from the
 * main menu to quitting.
 */
using System.Diagnostics;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static so other components can read and set it without a reference. Player sets it to
    /// AtGameComplete when the last round ends, and Update branches on it for the Escape key.
    /// </summary>
    public static GameState State;

    public UIPanelManager panelManager;

    /// <summary>
    /// Holds a GamePlayLevel value as an int. The Village handlers set it before play starts, and
    /// every GameStarted broadcast sends it.
    /// </summary>
    [HideInInspector] public int gameLevel;

    public UIStateToggleBtn soundButton, soundButtonPause;
    public UIButton crosshair, drawButton;

    public SpriteText windText;

    //Game states
    public enum GameState
    {
        None,
        Playing,
        AtMainMenu,
        AtGameComplete,
        AtPauseMenu
    }

    [HideInInspector] public bool paused = true;
    private bool soundOn = true;

    public SpriteText howToPlayText;


    private void Start()
    {
        State = GameState.AtMainMenu;

        if (PlayerPrefs.HasKey("GameSound"))
        {
            // The stored flag is inverted here because SoundClicked flips it back while saving and
            // applying it. A stored 1 gives false here, then SoundClicked turns it true, saves 1
            // and enables audio. A stored 0 ends as false with audio muted.
            soundOn = PlayerPrefs.GetInt("GameSound") != 1;
            SoundClicked();
        }
        else
        {
            // First run: sound defaults to on and that default is saved, so later launches take
            // the branch above.
            PlayerPrefs.SetInt("GameSound", 1);
            PlayerPrefs.Save();
        }

        if (!soundOn)
        {
            soundButton.SetToggleState("Off");
            soundButtonPause.SetToggleState("Off");
        }
        else
        {
            soundButton.SetToggleState("On");
            soundButtonPause.SetToggleState("Off");
        }

        // Each listener added here is removed in OnDestroy. ArrowResetView brings the aiming
        // controls back, and Released hides them once an arrow is fired.
        Messenger.AddListener("ArrowResetView", OnArrowReset);
        Messenger.AddListener("Released", OnArrowRelease);


        //Setup text because I'm too lazy to go back into Unity to enter these new lines
        howToPlayText.Text =
            "\n" +
            "\n" +
            "\n" +
            "\t - Shooting arrows requires two fingers. \n" +
            "\t (Thumbs are best.) \n" +
            "\t - Drag one finger across the screen to aim. \n" +
            "\t (It's easiest to do from the corner of the screen \n" +
            "\t so you don't obscure your view.) \n" +
            "\t - While holding that finger down, \n" +
            "\t drag another finger from top to bottom to draw the bow. \n" +
            "\t - Release either finger to fire the arrow. \n" +
            "\t - Watch the wind! \n" +
            "\t - Try not to kill anyone!";
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("ArrowResetView", OnArrowReset);
        Messenger.RemoveListener("Released", OnArrowRelease);
    }

    private void OnArrowReset()
    {
        // On ExtraHard the crosshair stays hidden, matching VillageExtraHardClicked, so only the
        // draw button comes back.
        if (gameLevel != (int) GamePlayLevel.ExtraHard)
        {
            crosshair.Hide(false);
        }
        drawButton.Hide(false);
    }

    private void OnArrowRelease()
    {
        crosshair.Hide(true);
        drawButton.Hide(true);
    }

    private void Update()
    {
        // Escape acts as a back button. From play it opens the pause menu, from pause it returns
        // to the main menu, and at the main menu it kills the process outright. In the other
        // states it does nothing.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (State == GameState.Playing)
            {
                PauseClicked();
            }
            else if (State == GameState.AtPauseMenu)
            {
                PauseMainMenuClicked();
            }
            else if (State == GameState.AtMainMenu)
            {
                Process.GetCurrentProcess().Kill();
            }
        }
    }

    private void OpenFeintClicked()
    {
        FlurryAndroid.logEvent("Scores Checked");
        OnlineManager.OpenDashboard();
    }

    private void FBClicked()
    {
        Application.OpenURL("http://www.facebook.com/examplestudio");
        FlurryAndroid.logEvent("Facebook Clicked");
    }

    private void TwitterClicked()
    {
        Application.OpenURL("http://www.twitter.com/examplestudio");
        FlurryAndroid.logEvent("Twitter Clicked");
    }

    private void MoreFromMeClicked()
    {
        Application.OpenURL("market://search?q=pub:\"Example Developer\"");
    }

    private void UpgradeClicked()
    {
        Application.OpenURL("http://itunes.apple.com/us/app/example-app/id000000000?mt=8&ls=1");
    }

    private void OkClicked()
    {
        // Starts play like CheckShowInstructions, but also brings in the game UI panel. It also
        // raises a saved count of how often this path was taken, starting the count at 1 when none
        // exists yet.
        State = GameState.Playing;
        Messenger<int>.Broadcast("GameStarted", gameLevel);
        panelManager.BringIn((int) GameUICanvas.GameUI);
        if (PlayerPrefs.HasKey("InstructionsShown"))
        {
            PlayerPrefs.SetInt("InstructionsShown", PlayerPrefs.GetInt("InstructionsShown") + 1);
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetInt("InstructionsShown", 1);
            PlayerPrefs.Save();
        }
    }

    private void CheckShowInstructions()
    {
        // Starts play without bringing in any panel. Every GameStarted listener receives the
        // current gameLevel, so the caller must set it first.
        State = GameState.Playing;
        Messenger<int>.Broadcast("GameStarted", gameLevel);
    }

    private void HighlandRunClicked()
    {
        // Both scene buttons check the same purchase flag. When InApp.HasHighlandRun is true, the
        // loading panel is shown and the scene is loaded by build index; otherwise the shared
        // landing panel is shown.
        if (InApp.HasHighlandRun)
        {
            panelManager.BringIn("Loading");
            FlurryAndroid.logEvent("Highland Run Started");
            Application.LoadLevel(1);
        }
        else
        {
            panelManager.BringIn("CastleHorseLanding");
            FlurryAndroid.logEvent("Highland Run Landing Shown");
        }
    }

    private void CastleClicked()
    {
        if (InApp.HasHighlandRun)
        {
            panelManager.BringIn("Loading");
            FlurryAndroid.logEvent("Castle Started");
            Application.LoadLevel(2);
        }
        else
        {
            panelManager.BringIn("CastleHorseLanding");
            FlurryAndroid.logEvent("Castle Landing Shown");
        }
    }

    private void CastleUpgradeClicked()
    {
        // All four purchase buttons make the same purchase call and differ only in the analytics
        // event they log.
        InApp.PurchaseHighlandRun();
        FlurryAndroid.logEvent("Castle Upgrade Clicked");
    }

    private void CastleRestorePurchasesClicked()
    {
        InApp.PurchaseHighlandRun();
        FlurryAndroid.logEvent("Castle Restore Purchases Clicked");
    }

    private void HorseUpgradeClicked()
    {
        InApp.PurchaseHighlandRun();
        FlurryAndroid.logEvent("Highland Run Upgrade Clicked");
    }

    private void HorseRestorePurchasesClicked()
    {
        InApp.PurchaseHighlandRun();
        FlurryAndroid.logEvent("Highland Run Restore Purchases Clicked");
    }

    private void VillageArcherClicked()
    {
        // Normal and Hard show the crosshair and the wind text, ExtraHard hides both, and every
        // difficulty shows the draw button.
        gameLevel = (int) GamePlayLevel.Normal;

        crosshair.Hide(false);
        windText.Hide(false);
        FlurryAndroid.logEvent("Village - Normal Started");
        drawButton.Hide(false);

        CheckShowInstructions();
    }

    private void VillageAssassinClicked()
    {
        gameLevel = (int) GamePlayLevel.Hard;

        crosshair.Hide(false);
        windText.Hide(false);
        FlurryAndroid.logEvent("Village - Difficult Started");
        drawButton.Hide(false);

        CheckShowInstructions();
    }

    private void VillageExtraHardClicked()
    {
        gameLevel = (int) GamePlayLevel.ExtraHard;

        crosshair.Hide(true);
        windText.Hide(true);
        FlurryAndroid.logEvent("Village - Expert Started");
        drawButton.Hide(false);

        CheckShowInstructions();
    }

    /// <summary>
    /// Replays the last chosen level without changing gameLevel or any panel.
    /// </summary>
    private void ReplayClicked()
    {
        State = GameState.Playing;
        Messenger<int>.Broadcast("GameStarted", gameLevel);
    }

    private void MainMenuClicked()
    {
        // Unlike PauseMainMenuClicked, this neither broadcasts GameCompleted nor brings in a
        // panel.
        OnlineManager.ShowButton();
        CheckSoundState();
        State = GameState.AtMainMenu;
    }

    private void SoundClicked()
    {
        // Flips the flag and saves it at once, as 1 for on and 0 for off. It then passes the flag
        // to SoundPlayer, which mutes or restores its sources.
        if (soundOn)
        {
            soundOn = false;
            PlayerPrefs.SetInt("GameSound", 0);
            PlayerPrefs.Save();
            SoundPlayer.PlaySounds(false);
            FlurryAndroid.logEvent("Sound Turned Off");
        }
        else
        {
            soundOn = true;
            PlayerPrefs.SetInt("GameSound", 1);
            PlayerPrefs.Save();
            SoundPlayer.PlaySounds(true);
            FlurryAndroid.logEvent("Sound Turned On");
        }
    }

    private void CheckSoundState()
    {
        // Brings both toggle buttons back in line with soundOn, since the flag can be changed from
        // the main menu button or the pause menu button.
        if (!soundOn)
        {
            soundButton.SetToggleState("Off");
            soundButtonPause.SetToggleState("Off");
        }
        else
        {
            soundButton.SetToggleState("On");
            soundButtonPause.SetToggleState("On");
        }
    }

    private void PauseClicked()
    {
        // The guard keeps a repeated Escape or tap from bringing in the pause panel again. The
        // banner is hidden and the toggles refreshed either way.
        InApp.HideBanner();

        CheckSoundState();
        if (State != GameState.AtPauseMenu)
        {
            State = GameState.AtPauseMenu;
            panelManager.BringIn((int) MenuUICanvas.Pause);
        }
    }

    private void PauseResumeClicked()
    {
        // Reverses PauseClicked: the banner comes back, the state returns to Playing and the game
        // UI panel is brought in.
        InApp.ShowBanner();
        State = GameState.Playing;
        panelManager.BringIn((int) GameUICanvas.GameUI);
    }

    private void PauseMainMenuClicked()
    {
        OnlineManager.ShowButton();
        CheckSoundState();
        State = GameState.AtMainMenu;
        // GameCompleted is the same broadcast Player sends after the last round, so SceneCamera
        // and SoundPlayer react as they do when a game finishes.
        Messenger.Broadcast("GameCompleted");
        panelManager.BringIn((int) MenuUICanvas.MainMenu);
    }

    private void OnApplicationPause(bool isPaused)
    {
        // Setting timeScale to 0 stops every step driven by Time.deltaTime while the app is
        // paused, such as the bow draw in InputManager and the camera drift in SceneCamera.
        // Resuming always sets it back to 1.
        if (isPaused)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
