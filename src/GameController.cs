/*
 * Holds the shared game state and difficulty as statics and starts a run from each difficulty
 * button. Each start sets the rider's movement speed, records the difficulty, broadcasts
 * "StartCount" for the countdown, and shows or hides the crosshair.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
    public enum GameState { None, Playing };
    public hoMove movement;
    public static GameState state;
    public UIPanelManager panelManager;

    public enum GameDifficulty {Normal, Difficult, RobinHood};
    public static GameDifficulty gameDifficulty = GameDifficulty.Normal;
    public UIButton crosshair;

	void Start () {
	
	}

    void OnStartRunNormal()
    {
        OnlineManager.HideButton();
        // Speeds are 15, 20 and 30 for Normal, Difficult and RobinHood.
        movement.speed = 15f;
        gameDifficulty = GameDifficulty.Normal;
        Messenger.Broadcast("StartCount");

        FlurryAndroid.logEvent("Riding - Normal Started", false);

        crosshair.Hide(false);
    }

    void OnStartRunDifficult()
    {
        OnlineManager.HideButton();
        movement.speed = 20f;
        gameDifficulty = GameDifficulty.Difficult;
        Messenger.Broadcast("StartCount");
        FlurryAndroid.logEvent("Riding - Difficult Started", false);
        crosshair.Hide(false);
    }

    void OnStartRunRobinHood()
    {
        OnlineManager.HideButton();
        movement.speed = 30f;
        gameDifficulty = GameDifficulty.RobinHood;
        Messenger.Broadcast("StartCount");
        FlurryAndroid.logEvent("Riding - Expert Started", false);
        // Hide(true) removes the aiming aid only in the RobinHood run.
        crosshair.Hide(true);
    }

	void Update () {
	
	}
}
