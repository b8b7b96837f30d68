/*
 * Submits a score to OnlineManager under a separate numeric id for each of the three
 * GameController difficulties; any other difficulty value submits nothing.
 */
using UnityEngine;

public class OnlineRiding : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public static void SubmitScore( int score )	{
		switch( GameController.gameDifficulty )	{
		case GameController.GameDifficulty.Normal 		:	OnlineManager.SubmitScore( string.Empty, 7, score ); break;
		case GameController.GameDifficulty.Difficult	:	OnlineManager.SubmitScore( string.Empty, 8, score );	break;
		case GameController.GameDifficulty.RobinHood	:	OnlineManager.SubmitScore( string.Empty, 9, score );break;
		}
	}
}
