/*
 * Runs the scoring of a game round by round. Each level holds spawn points and rounds, and each
 * round records one score per arrow. GameStarted resets the position, the target rig and the
 * scores for the chosen level and loads its saved high score. Each ShotScored stores a score and
 * either asks for another arrow or advances the round. Advancing only sets levelChanging and
 * clears ragdolls; the move to the next spawn point happens on the next ArrowResetView.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Player : MonoBehaviour
{
    /// <summary>
    /// One round's shot record: arrow is the next free slot in scores, and the round ends once
    /// arrow passes maxArrows - 1.
    /// </summary>
    [System.Serializable]
    public class Round
    {
        public int arrow;
        public int[] scores;
        public bool bonusRound;
        public enum WeaponTypes { None, Bow, Star };
        public WeaponTypes weaponType = WeaponTypes.Bow;
        public int maxArrows = 1;
        public bool followArrow = true;
        public string roundTitle = string.Empty;

        public Round()
        {
            // Field initializers run before this body, so maxArrows is still 1 here and scores
            // starts with one slot.
            scores = new int[maxArrows];
        }
        /// <summary>
        /// Sums every slot, filled or not. Slots not yet filled hold 0 after ResetScores, so scores
        /// {7, 0} gives 7.
        /// </summary>
        public int TotalScore
        {
            get
            {
                int score = 0;
                foreach (int s in scores)
                {
                    score += s;
                }
                return score;
            }
        }
    }

    [System.Serializable]
    public class SpawnLocation
    {
        public UnityEngine.Transform location;
        public float bowPower;
        public float targetAngle;
        public float targetRotation;
    }
    [System.Serializable]
    public class Level
    {
        /// <summary>
        /// Both arrays are indexed by round number, with spawn point i used for round i, so each
        /// needs at least maxRounds entries.
        /// </summary>
        public SpawnLocation[] spawnLocations = new SpawnLocation[5];
        public Round[] rounds = new Round[5];
    }
    public int maxRounds = 5;
    public int difficulty;
    public int currentRound;

    private int highScore;

    public SpriteText overlayScore;
    public UIPanelManager panelManager;
    public SpriteText finalScoreText;
    public SpriteText highScoreText;

    public SpriteText shotScore;

    public int numberOfLevels;
    public Level[] levels;
    public int currentLevel;
    public Transform targetRig;
    public Bow bow;
    public ArrowManager arrowManager;
    public Transform pauseLocation;

    /// <summary>
    /// Set by StartNewRound when another round follows. OnArrowResetView clears it after applying
    /// that round.
    /// </summary>
    private bool levelChanging;
    private Quaternion origialTargetRigRotation;
    public Transform arrowNPC;

    private List<GameObject> ragdolls = new List<GameObject>();

    private void Start()
    {
        Messenger<int>.AddListener("ShotScored", RecordScore);
        Messenger<int>.AddListener("GameStarted", OnGameStart);
        Messenger.AddListener("ArrowResetView", OnArrowResetView);
        Messenger<GameObject>.AddListener("RagdollCreated", OnRagdollCreated);
        origialTargetRigRotation = targetRig.rotation;
        // Needs at least three levels with four rounds each. Rounds 1 to 4 get a localised title
        // with their number, and the fifth keeps its serialized title unless it is a bonus round.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                levels[i].rounds[j].roundTitle = Localisation.GetString("GUI_ROUND", (j + 1).ToString());
            }
        }
    }

    private void OnDestroy()
    {
        Messenger<int>.RemoveListener("ShotScored", RecordScore);
        Messenger<int>.RemoveListener("GameStarted", OnGameStart);
        Messenger.RemoveListener("ArrowResetView", OnArrowResetView);
        Messenger<GameObject>.RemoveListener("RagdollCreated", OnRagdollCreated);
    }

    private void OnRagdollCreated(GameObject ragdoll)
    {
        ragdolls.Add(ragdoll); 
    }

    private void OnArrowResetView()
    {
        // Any exception inside the block is swallowed, so the steps after a failing one are
        // skipped with no notice.
        try
        {
            if (levelChanging)
            {
                if (levels[currentLevel].rounds[currentRound].bonusRound)
                {
                    levels[currentLevel].rounds[currentRound].roundTitle = Localisation.GetString("GUI_BONUS_ROUND");
                }
                Messenger<Round>.Broadcast("RoundChanged", levels[currentLevel].rounds[currentRound]);
                // The rig goes back to its stored rotation before rotating, so each round's angles
                // are absolute and do not add to the previous round's.
                targetRig.rotation = origialTargetRigRotation;
                transform.position = levels[currentLevel].spawnLocations[currentRound].location.position;
                bow.powerPercentage = levels[currentLevel].spawnLocations[currentRound].bowPower;
                targetRig.Rotate(levels[currentLevel].spawnLocations[currentRound].targetAngle,
                                 levels[currentLevel].spawnLocations[currentRound].targetRotation, 0);
                // A bonus round gets an NPC spawned from the Character pool, and the loaded arrow
                // is flagged as a bonus arrow.
                if (levels[currentLevel].rounds[currentRound].bonusRound)
                {
                    //Spawn the NPC
                    PoolManager.Pools["Character"].Spawn(arrowNPC);
                    arrowManager.currentArrow.gameObject.GetComponent<Arrow>().bonusArrow = true;
                }
                levelChanging = false;
            }
            // Sent on every view reset, whether or not the round changed, with the spawn point's
            // orientation as Euler angles.
            Messenger<Vector3>.Broadcast("SetSpawnLocation",
                                         levels[currentLevel].spawnLocations[currentRound].location.rotation.eulerAngles);
        }
        catch
        {
        }
    }

    private void Update()
    {
    }

    public int GameScore
    {
        get
        {
            int score = 0;
            foreach (Round r in levels[currentLevel].rounds)
            {
                score += r.TotalScore;
            }
            return score;
        }
    }

    public void OnGameStart(int gameLevel)
    {
        // GamePlayLevel values also serve as indexes into levels.
        currentLevel = gameLevel;

        ResetGame();
        ClearRagdolls();

        highScore = 0;
        // Each difficulty has its own saved high score. A missing key or an unknown level leaves
        // it at 0.
        switch (gameLevel)
        {
            case (int)GamePlayLevel.Normal:
                if (PlayerPrefs.HasKey("VillageHighScore1"))
                {
                    highScore = PlayerPrefs.GetInt("VillageHighScore1");
                }
                break;
            case (int)GamePlayLevel.Hard:
                if (PlayerPrefs.HasKey("VillageHighScore2"))
                {
                    highScore = PlayerPrefs.GetInt("VillageHighScore2");
                }
                break;
            case (int)GamePlayLevel.ExtraHard:
                if (PlayerPrefs.HasKey("VillageHighScore3"))
                {
                    highScore = PlayerPrefs.GetInt("VillageHighScore3");
                }
                break;
        }
    }

    public void StartNewRound()
    {
        currentRound += 1;
        levelChanging = false;

        // With maxRounds 5, the game ends when currentRound reaches 5, that is, after the round at
        // index 4 finishes.
        if (currentRound > maxRounds - 1)
        {
            finalScoreText.Text = Localisation.GetString("GUI_SCORE", GameScore.ToString());
            // A tie also counts, and the stored best is raised to this game's score when higher.
            // For example, with a saved 40 and a score of 55, 55 is saved and submitted.
            if (GameScore >= highScore)
                highScore = GameScore;
            highScoreText.Text = Localisation.GetString("GUI_HIGHSCORE", highScore.ToString());
            switch (currentLevel)
            {
                case (int)GamePlayLevel.Normal:
                    PlayerPrefs.SetInt("VillageHighScore1", highScore);
                    // Leaderboard indexes 0, 1 and 2 match the difficulties Normal, Hard and
                    // ExtraHard.
                    OnlineManager.SubmitScore(string.Empty, 0, highScore);
                    break;
                case (int)GamePlayLevel.Hard:
                    PlayerPrefs.SetInt("VillageHighScore2", highScore);
                    OnlineManager.SubmitScore(string.Empty, 1, highScore);
                    break;
                case (int)GamePlayLevel.ExtraHard:
                    PlayerPrefs.SetInt("VillageHighScore3", highScore);
                    OnlineManager.SubmitScore(string.Empty, 2, highScore);
                    break;
            }
            PlayerPrefs.Save();
            panelManager.BringIn((int)GameUICanvas.GameComplete);
            Messenger.Broadcast("GameCompleted");
            GameManager.State = GameManager.GameState.AtGameComplete;
        }
        else
        {
            // Rounds remain, so the switch waits for the next ArrowResetView, and the finished
            // round's ragdolls are removed now.
            levelChanging = true;
            ClearRagdolls();
        }
    }

    public void ClearRagdolls()
    {
        // The list is cleared after the loop so these ragdolls are not destroyed a second time.
        for (int i = 0; i < ragdolls.Count; i++)
        {
            DestroyObject(ragdolls[i]);
        }
        ragdolls.Clear();
    }

    public void RecordScore(int score)
    {
        // Negative scores are stored as 0. ScoreText shows nothing for -1, but the arrow still
        // counts here.
        if (score < 0)
        {
            score = 0;
        }
        try
        {
            Round r = levels[currentLevel].rounds[currentRound];
            // Writes to this arrow's slot, then advances. With maxArrows 1, the first shot makes
            // arrow 1, which exceeds 0 and ends the round.
            r.scores[r.arrow] = score;
            r.arrow += 1;
            overlayScore.Text = GameScore.ToString();
            if (r.arrow > r.maxArrows - 1)
                StartNewRound();
            else
            {
                Messenger.Broadcast("SpawnArrow");
            }
        }
        catch
        {
        }
    }

    public void ResetGame()
    {
        // Announces round 0 before currentRound is reset. The steps that follow mirror
        // OnArrowResetView for spawn point 0.
        Messenger<Round>.Broadcast("RoundChanged", levels[currentLevel].rounds[0]);
        currentRound = 0;
        transform.position = levels[currentLevel].spawnLocations[0].location.position;
        Messenger<Vector3>.Broadcast("SetSpawnLocation",
                                     levels[currentLevel].spawnLocations[0].location.rotation.eulerAngles);
        bow.powerPercentage = levels[currentLevel].spawnLocations[0].bowPower;
        targetRig.rotation = origialTargetRigRotation;

        // currentRound is 0 here, so this uses spawn point 0 like the lines above.
        targetRig.Rotate(levels[currentLevel].spawnLocations[currentRound].targetAngle,
                         levels[currentLevel].spawnLocations[currentRound].targetRotation, 0);

        ResetScores();
    }

    public void ResetScores()
    {
        // Clears every round of the current level, arrow counters included, so GameScore reads 0
        // and RecordScore writes from slot 0 again.
        foreach (Round r in levels[currentLevel].rounds)
        {
            r.arrow = 0;
            for (int i = 0; i < r.scores.Length; i++)
            {
                r.scores[i] = 0;
            }
        }
        overlayScore.Text = "0";
    }
}
