/*
 * Handles button presses in the castle mode. Each start button sets the shared state to Playing,
 * switches to camera 2, stores and broadcasts the chosen difficulty, logs an analytics event and
 * then broadcasts GameStartedCastle, which listeners use to reset score and audio. Pause, resume,
 * main menu, replay and return only change the state, change the camera, rebroadcast the start or
 * load a scene.
 */
using UnityEngine;

public class GUICastle : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	
	}

	// Update is called once per frame
	void Update () 
    {
       
	}

    void OnNormalClicked()
    {
       CastleGameManager.state = CastleGameManager.GameState.Playing;
       CastleCameraChanger.ChangeCamera(2);
        
        // The difficulty is stored before GameStartedCastle is sent, so listeners of the start
        // message already see the new value.
        CastleGameManager.difficulty = CastleGameManager.GameDifficulty.Normal;
        
        Messenger<CastleGameManager.GameDifficulty>.Broadcast("GameDifficultySet", CastleGameManager.GameDifficulty.Normal);

        FlurryAndroid.logEvent("Castle - Normal Started", false);

        Messenger.Broadcast("GameStartedCastle");
    }

    void OnDifficultClicked()
    {
        CastleGameManager.state = CastleGameManager.GameState.Playing;
        CastleCameraChanger.ChangeCamera(2);

        CastleGameManager.difficulty = CastleGameManager.GameDifficulty.Difficult;

        Messenger<CastleGameManager.GameDifficulty>.Broadcast("GameDifficultySet", CastleGameManager.GameDifficulty.Difficult);

        FlurryAndroid.logEvent("Castle - Difficult Started", false);

        Messenger.Broadcast("GameStartedCastle");
    }

    void OnRobinHoodClicked()
    {
        CastleGameManager.state = CastleGameManager.GameState.Playing;
        CastleCameraChanger.ChangeCamera(2);

        CastleGameManager.difficulty = CastleGameManager.GameDifficulty.RobinHood;

        Messenger<CastleGameManager.GameDifficulty>.Broadcast("GameDifficultySet", CastleGameManager.GameDifficulty.RobinHood);

        FlurryAndroid.logEvent("Castle - Expert Started", false);
        
        Messenger.Broadcast("GameStartedCastle");
    }

    void OnPauseClicked()
    {
        CastleGameManager.state = CastleGameManager.GameState.Paused;
    }

    void OnResumeClicked()
    {
        CastleGameManager.state = CastleGameManager.GameState.Playing;
    }

    void OnMainMenuClicked()
    {
        OnlineManager.ShowButton();
        // State None halts the Update loops that run only while Playing, and the view switches
        // back to camera 1.
        CastleGameManager.state = CastleGameManager.GameState.None;
        CastleCameraChanger.ChangeCamera(1);
    }

    void OnReplayClicked()
    {
        CastleGameManager.state = CastleGameManager.GameState.Playing;
        CastleCameraChanger.ChangeCamera(2);
        // Replay keeps the previous difficulty, because nothing here sets or broadcasts one.
        Messenger.Broadcast("GameStartedCastle");
    }

    void OnReturnClicked()
    {
        // Loads scene index 0 and leaves this mode.
        Application.LoadLevel(0);
    }
}
