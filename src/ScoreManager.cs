/*
 * Keeps the running score in a static field and shows it on a text label. ArrowHitTarget adds
 * baseTargetScore times a modifier, AddScore adds a raw amount, and GameStartedCastle clears the
 * score and hit counters.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {

    public static int score = 0;

    public int baseTargetScore;

    public int scarecrowArmScore;
    public int scarecrowTorsoScore;
    public int scarecrowHeadScore;

    public SpriteText scoreText;

    /// <summary>
    /// These are static so other scripts can change them, and ScoreScarecrow increments arrowsHit
    /// directly.
    /// </summary>
    public static int arrowsFired;
    public static int arrowsHit;

    // Use this for initialization
    void Start()
    {
        Messenger<Transform, float>.AddListener("ArrowHitTarget", OnArrowHitTarget);
        Messenger.AddListener("GameStartedCastle", OnGameStart);
        Messenger<int>.AddListener("AddScore", OnScoreChanged);
    }

    void OnScoreChanged(int amount)
    {
        score += amount;
        scoreText.Text = score.ToString();
    }

    void OnGameStart()
    {
        arrowsFired = 0;
        arrowsHit = 0;
        score = 0;
        scoreText.Text = "0";
    }

    void OnDestroy()
    {
        Messenger<Transform, float>.RemoveListener("ArrowHitTarget", OnArrowHitTarget);
        Messenger.RemoveListener("GameStartedCastle", OnGameStart);
        Messenger<int>.RemoveListener("AddScore", OnScoreChanged);
    }

    void OnArrowHitTarget(Transform t, float modifier)
    {
        // The product is truncated toward zero: a baseTargetScore of 10 with a modifier of 0.75
        // adds 7.
        score += (int)(baseTargetScore * modifier);
        scoreText.Text = score.ToString();

        arrowsHit++;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
