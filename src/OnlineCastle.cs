/*
 * Submits a castle score through OnlineManager, passing 4, 5 or 6 depending on the difficulty and
 * an empty first argument.
 */
using UnityEngine;

public class OnlineCastle : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	}

    public static void SubmitScore(CastleGameManager.GameDifficulty difficulty, int score)
    {
        // A value outside these three cases submits nothing.
        switch (difficulty)
        {
            case CastleGameManager.GameDifficulty.Normal:
                OnlineManager.SubmitScore(string.Empty, 4, score);
                break;
            case CastleGameManager.GameDifficulty.Difficult:
                 OnlineManager.SubmitScore(string.Empty, 5, score);
                break;
            case CastleGameManager.GameDifficulty.RobinHood:
                OnlineManager.SubmitScore(string.Empty, 6, score);
                break;
        }
    }

	// Update is called once per frame
	void Update () 
    {
	
	}
}
