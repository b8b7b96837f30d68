/*
 * Handles the riding game's pause, resume, restart, main-menu and return buttons. On
 * "GameComplete" it turns RidingPlayer's totals into an accuracy figure and a bonus, stores the
 * best score per difficulty in PlayerPrefs, submits the score online and shows the "Complete"
 * panel.
 */
using UnityEngine;

public class GUIRiding : MonoBehaviour {
    public UIPanelManager panelManager;
    public SpriteText highScoreText, scoreText, accuracyText, bonusText;
	void Start () {
        Messenger.AddListener("GameComplete", OnGameComplete);
	}

    void OnDestroy()
    {
        Messenger.RemoveListener("GameComplete", OnGameComplete);
    }
	
	void Update () {
	    
	}

    void OnPauseClicked()
    {
        // A zero time scale halts physics and scaled timers; setting GameController.state to None
        // also stops the input handler's draw updates.
        Time.timeScale = 0;
        SoundRiding.Stop();
        GameController.state = GameController.GameState.None;
    }

    void OnResumeClicked()
    {
         Time.timeScale  = 1;
        SoundRiding.Play(SoundRiding.Sounds.BowAndArrow);
        GameController.state = GameController.GameState.Playing;

    }

    void OnRestartClicked()
    {
        // Pooled barrels are returned before the restart message, so the new run starts with none
        // spawned.
        PoolManager.Pools["Barrels"].DespawnAll();
        Messenger.Broadcast("RestartGame");
    }

    void OnMainMenuClicked()
    {
        OnlineManager.ShowButton();
        PoolManager.Pools["Barrels"].DespawnAll();
        // Restores normal time, since the pause button sets it to zero.
        Time.timeScale = 1;
        GameController.state = GameController.GameState.None;
        CameraManager.ChangeTo(1);
        Messenger.Broadcast("StopGame");
    }

    void OnGameComplete()
    {
        GameController.state = GameController.GameState.None;

        SoundRiding.SetVolume(SoundRiding.Sounds.Ambient, 0.2f);
        SoundRiding.Stop();

        int percentageScore = 0;
        if (RidingPlayer.arrowsFired > 0)
            percentageScore = (int)(((float)RidingPlayer.arrowsHit/(float)RidingPlayer.arrowsFired) * (float)RidingPlayer.score);

        int accuracyRating = 0;
        if (RidingPlayer.arrowsFired > 0)
            accuracyRating = (int)(((float)RidingPlayer.arrowsHit/(float)RidingPlayer.arrowsFired) * 100);


        accuracyText.Text = Localisation.GetString("GUI_ACCURACY", new string[] { accuracyRating.ToString()})+"%";
        bonusText.Text = Localisation.GetString("GUI_ACCURACY_BONUS", new string[] { percentageScore.ToString()});

        // Added after both texts are built, so the bonus counts toward the score that is saved and
        // shown below.
        RidingPlayer.score += percentageScore;
        int highScore = 0;

        // Each difficulty has its own key; a missing key leaves the stored best at 0.
        if (GameController.gameDifficulty == GameController.GameDifficulty.Normal)
        {
            if (PlayerPrefs.HasKey("RidingHighScoreNormal"))
                highScore = PlayerPrefs.GetInt("RidingHighScoreNormal");
        }
        else if (GameController.gameDifficulty == GameController.GameDifficulty.Difficult)
        {
            if (PlayerPrefs.HasKey("RidingHighScoreDifficult"))
                highScore = PlayerPrefs.GetInt("RidingHighScoreDifficult");
        }
        else
        {
            if (PlayerPrefs.HasKey("RidingHighScoreRobinHood"))
                highScore = PlayerPrefs.GetInt("RidingHighScoreRobinHood");
        }

        // highScore now holds the larger of the stored best and this run's score, and it is
        // written back either way.
        if (RidingPlayer.score > highScore)
            highScore = RidingPlayer.score;

        if (GameController.gameDifficulty == GameController.GameDifficulty.Normal)
        {
            PlayerPrefs.SetInt("RidingHighScoreNormal", highScore);
        }
        else if (GameController.gameDifficulty == GameController.GameDifficulty.Difficult)
        {
            PlayerPrefs.SetInt("RidingHighScoreDifficult", highScore);
        }
        else
        {
            PlayerPrefs.SetInt("RidingHighScoreRobinHood", highScore);
        }

        PlayerPrefs.Save();

        highScoreText.Text = Localisation.GetString("GUI_HIGHSCORE", new string[] { highScore.ToString()});
        scoreText.Text = Localisation.GetString("GUI_SCORE", new string[] { RidingPlayer.score.ToString() });
        OnlineRiding.SubmitScore(RidingPlayer.score);
        panelManager.BringIn("Complete");
    }

    void OnReturnClicked()
    {
        panelManager.BringIn("Loading");
        Application.LoadLevel(0);
    }


}
