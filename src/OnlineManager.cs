/*
 * Sets up the MultiNet button and popup, keeps this object across scene loads, and hides the
 * button when either game-start event fires. The static helpers let other code post scores, show
 * or hide the button, and open the leaderboard dashboard.
 */
using UnityEngine;
using PlayPhone.MultiNet;

public class OnlineManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		// A user who is already logged in skips setup, and the button is only shown again.
		if( !MNDirect.IsUserLoggedIn() )
    	{
        	// Set up identification parameters
	        MNDirect.Init(0, "YOUR_PLAYPHONE_GAME_SECRET");

        	// Initialize MultiNet button
        	MNDirectButton.InitWithLocation(51);
        	MNDirectButton.Show();

        	// Initialize MultiNet popup which is called on button tapping
        	MNDirectPopup.Init(15);
			
        	MNDirectUIHelper.BindHostActivity();

        	// Activate MultiNet popup
        	MNDirectPopup.SetActive(true);
    	}
		else
		{
			MNDirectButton.Show();
		}
		DontDestroyOnLoad(this);
		
		Messenger<int>.AddListener ("GameStarted",OnGameStart);
		Messenger.AddListener("GameStartedCastle",OnGameStart2);
	}
	
	void OnGameStart2 () {
	 	HideButton();
	}
	
	void OnGameStart(int i) {
		HideButton();
	}

	void OnDestroy () {
		Messenger<int>.RemoveListener ("GameStarted",OnGameStart);
		Messenger.RemoveListener("GameStartedCastle",OnGameStart2);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public static void SubmitScore(string name, int id, int myScore) {
		// Posts the score only for a logged-in user, into the game set chosen by id, after
		// widening the int score to long.
		if(MNDirect.IsUserLoggedIn()) {
			MNDirect.SetDefaultGameSetId(id);
			MNDirect.PostGameScore((long) myScore);
		}
	}
	
	public static void HideButton() {
		MNDirectButton.Hide();
	}
	
	public static void ShowButton() {
		MNDirectButton.Show();
	}
	

	public static void OpenDashboard() {
		MNDirect.ExecAppCommand("jumpToLeaderboard","0");
		MNDirectUIHelper.ShowDashboard();
	}
}
