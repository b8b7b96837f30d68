/*
 * Works out the end-of-game score when "GameCompletedCastle" arrives and compares it with the high
 * score stored in PlayerPrefs for the current difficulty. It then fills the result texts, submits
 * the score online and brings in the "GameComplete" panel. The inputs come from the static
 * counters in ScoreManager and ScoreScarecrow. It also sets the static state and reads the static
 * difficulty, which other classes can set.
 */
using UnityEngine;

public class CastleGameManager : MonoBehaviour
{
	public enum GameState
	{
		None,
		Playing,
		Paused
	}

	public enum GameDifficulty
	{
		None,
		Normal,
		Difficult,
		RobinHood
	}

	public static GameState state;

	public static GameDifficulty difficulty;

	public Transform gamePlayLocation;
	public Transform gameCompleteLocation;

	public UIPanelManager panelManager;

	public SpriteText accuracyText;
	public SpriteText accuracyBonusText;
	public SpriteText gameEndScoreText;
	public SpriteText highScoreText;

	int highscore;

	void Start()
	{
		Messenger.AddListener("GameCompletedCastle", OnGameComplete);
		Messenger.AddListener("GameStartedCastle", OnGameStart);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("GameCompletedCastle", OnGameComplete);
		Messenger.RemoveListener("GameStartedCastle", OnGameStart);
	}

	void OnGameStart()
	{
	}

	void OnGameComplete()
	{
		CastleCameraChanger.ChangeCamera(3);

		state = GameState.None;

		int score = ScoreManager.score;

		float accuracy = 0;

		int bonus = 0;

		int actualScore = 0;

		// With a difficulty of None, no key is read, so the comparison is made against zero.
		highscore = 0;

		switch(difficulty)
		{
			case GameDifficulty.Normal:

				if(PlayerPrefs.HasKey("CastleHighScoreNormal"))
				{
					highscore = PlayerPrefs.GetInt("CastleHighScoreNormal");
				}

				break;

			case GameDifficulty.Difficult:

				if(PlayerPrefs.HasKey("CastleHighScoreDifficult"))
				{
					highscore = PlayerPrefs.GetInt("CastleHighScoreDifficult");
				}

				break;
			case GameDifficulty.RobinHood:

				if(PlayerPrefs.HasKey("CastleHighScoreRobinHood"))
				{
					highscore = PlayerPrefs.GetInt("CastleHighScoreRobinHood");
				}

				break;
		}

		// This guard avoids dividing by zero when no arrow was fired; accuracy and bonus then stay
		// 0.
		if(ScoreManager.arrowsFired > 0)
		{
			accuracy = (float)ScoreManager.arrowsHit / (float)ScoreManager.arrowsFired;
			// Example: score 200 with 8 hits from 10 arrows gives accuracy 0.8 and a bonus of 160;
			// the cast truncates any fraction.
			bonus = (int)(score * accuracy);
		}

		// Continuing the example: 200 + 160 plus the scarecrow bonus.
		actualScore = score + bonus + ScoreScarecrow.scarecrowBonus;

		// Accuracy 0.8 is shown as 80%, truncated to a whole number.
		accuracyText.Text = Localisation.GetString("GUI_ACCURACY", ((int)(accuracy * 100f)).ToString()) + "%";
		accuracyBonusText.Text = Localisation.GetString("GUI_ACCURACY_BONUS", bonus.ToString());
		gameEndScoreText.Text = Localisation.GetString("GUI_SCORE", actualScore.ToString());

		if(actualScore > highscore)
		{
			highscore = actualScore;

			switch(difficulty)
			{
				case GameDifficulty.Normal:

					PlayerPrefs.SetInt("CastleHighScoreNormal", highscore);

					break;

				case GameDifficulty.Difficult:

					PlayerPrefs.SetInt("CastleHighScoreDifficult", highscore);

					break;
				case GameDifficulty.RobinHood:

					PlayerPrefs.SetInt("CastleHighScoreRobinHood", highscore);

					break;
			}

			// Save writes the new record to storage now rather than waiting for the application to
			// quit.
			PlayerPrefs.Save();
		}

		highScoreText.Text = Localisation.GetString("GUI_HIGHSCORE", highscore.ToString());

		// The score is submitted whether or not it beat the stored high score.
		OnlineCastle.SubmitScore(difficulty, actualScore);

		panelManager.BringIn("GameComplete");
	}

	void Update()
	{

	}
}
