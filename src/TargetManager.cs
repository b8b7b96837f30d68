/*
 * Runs the castle target game on a fixed clock. Targets unlock by level as stages advance and are
 * raised one at a time into sets of numberOfTargetsInSet. Each set stays up until resetTime passes
 * or all of it is knocked down, which scores 50, and a scarecrow decoy is placed on a free
 * target's spot between raises. Arrow-hit messages only count knockdowns and move particle
 * effects, difficulty messages set the timings, and "GameStartedCastle" resets everything; Update
 * does its work only while CastleGameManager.state is Playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetManager : MonoBehaviour {

    public float timeBetweenTargets;
    public int numberOfTargetsInSet;
    /// <summary>
    /// Targets raised in the current set so far, compared against numberOfTargetsInSet.
    /// </summary>
    public int numberOfTargets;
    public float resetTime;
    float resetTimeElapsed;

    public float gameLength;
    float gameLengthElapsed;
    public UIButton crosshair;

    public SpriteText timeRemaining;

    public List<TargetCastle> targets = new List<TargetCastle>();
    /// <summary>
    /// Targets whose level has been reached; raises are drawn only from this list.
    /// </summary>
    List<TargetCastle> activeTargets = new List<TargetCastle>();

    float timeBetweenTargetsElapsed;
    public TargetCastle scarecrow;
    /// <summary>
    /// The target whose spot the scarecrow took, kept so that target is not raised under it.
    /// </summary>
    TargetCastle scarecrowReplaced;
    public ParticleSystem targetParticles;
    public ParticleSystem scarecrowParticles;
    /// <summary>
    /// Stage 1 unlocks level-1 targets, and each tick of the stage timer unlocks the next level.
    /// </summary>
    int currentStage = 1;

    public int knockedOver;

    public float timeBetweenStages;
    float timeBetweenStagesElapsed;

    void Start()
    {

        Messenger<Transform, float>.AddListener("ArrowHitTarget", OnArrowHitTarget);
        Messenger<Transform>.AddListener("ArrowHitScarecrow", OnArrowHitScarecrow);
        Messenger.AddListener("GameStartedCastle", OnGameStarted);
        Messenger<CastleGameManager.GameDifficulty>.AddListener("GameDifficultySet", OnGameDifficultySet);

    }

    void OnGameDifficultySet(CastleGameManager.GameDifficulty difficulty)
    {
        switch (difficulty)
        {
            case CastleGameManager.GameDifficulty.Normal:
                // The manager-wide values are assigned inside the loop, so an empty targets list
                // leaves them at their inspector values.
                foreach (TargetCastle target in targets)
                {
                    // At every difficulty each target's resetTime is one second below the
                    // manager's resetTime: 10 and 11, 8 and 9, 5 and 6.
                    target.resetTime = 10f;
                    timeBetweenTargets = 0.5f;
                    resetTime = 11;
                    numberOfTargetsInSet = 3;
                    timeBetweenStages = 20f;
                }
                crosshair.Hide(false);
                break;
            case CastleGameManager.GameDifficulty.Difficult:
                foreach (TargetCastle target in targets)
                {
                    target.resetTime = 8f;
                    timeBetweenTargets = 0.3f;
                    resetTime = 9;
                    numberOfTargetsInSet = 4;
                    timeBetweenStages = 15f;
                }
                crosshair.Hide(false);
                break;
            case CastleGameManager.GameDifficulty.RobinHood:
                foreach (TargetCastle target in targets)
                {
                    target.resetTime = 5f;
                    timeBetweenTargets = 0.25f;
                    resetTime = 6;
                    numberOfTargetsInSet = 5;
                    timeBetweenStages = 10f;
                }
                crosshair.Hide(true);
                break;

        }
    }
    void OnDestroy()
    {
        Messenger<Transform, float>.RemoveListener("ArrowHitTarget", OnArrowHitTarget);
        Messenger<Transform>.RemoveListener("ArrowHitScarecrow", OnArrowHitScarecrow);
        Messenger.RemoveListener("GameStartedCastle", OnGameStarted);
        Messenger<CastleGameManager.GameDifficulty>.RemoveListener("GameDifficultySet", OnGameDifficultySet);
    }
    void OnGameStarted()
    {

        gameLengthElapsed = 0;
        resetTimeElapsed = 0;
        timeBetweenStagesElapsed = 0;
        timeBetweenTargetsElapsed = 0;
        numberOfTargets = 0;
        knockedOver = 0;
        currentStage = 1;
        scarecrowReplaced = null;
        activeTargets.Clear();

        foreach (TargetCastle target in targets)
            target.ResetRotation();

        scarecrow.ResetRotation();
        scarecrow.active = false;

        // First stage.
        foreach (TargetCastle target in targets)
            if (target.level == 1)
                activeTargets.Add(target);

    }

    void OnArrowHitTarget(Transform location, float modifier)
    {
        // Counted for the current set; the set ends early only when this equals
        // numberOfTargetsInSet.
        knockedOver++;
        targetParticles.transform.position = location.position;
        targetParticles.Play();

    }

    void OnArrowHitScarecrow(Transform location)
    {
        scarecrowParticles.transform.position = location.position;
        scarecrowParticles.Play();
    }

    void Update()
    {
        if (CastleGameManager.state != CastleGameManager.GameState.Playing)
            return;


        gameLengthElapsed += Time.deltaTime;
        // Whole seconds left, truncated: gameLength 60 with 12.4 elapsed shows 47.
        timeRemaining.Text = Localisation.GetString("GUI_TIME", new string[] { ((int)(gameLength - gameLengthElapsed)).ToString() });
        if (gameLengthElapsed > gameLength)
        {
            gameLengthElapsed = 0f;
            // Elapsed is zeroed and the frame ends; ending the run is left to the listeners of
            // this message.
            Messenger.Broadcast("GameCompletedCastle");
            return;
        }

        // Add new set.
        timeBetweenStagesElapsed += Time.deltaTime;
        // Every timeBetweenStages seconds the next level joins activeTargets; once the stages pass
        // the highest level, nothing more is added.
        if (timeBetweenStagesElapsed > timeBetweenStages)
        {
            currentStage++;
            foreach (TargetCastle target in targets)
                if (target.level == currentStage)
                    activeTargets.Add(target);


            timeBetweenStagesElapsed = 0;
        }

        if (numberOfTargets >= numberOfTargetsInSet)
        {
            resetTimeElapsed += Time.deltaTime;
            // The check is an equality, so the early end needs the knockdown count to land exactly
            // on the set size; otherwise the set waits out resetTime.
            if (resetTimeElapsed > resetTime || knockedOver == numberOfTargetsInSet)
            {
                if (knockedOver == numberOfTargetsInSet)
                {
                    Messenger<int>.Broadcast("AddScore", 50);
                }
                numberOfTargets = 0;
                knockedOver = 0;
                resetTimeElapsed = 0;
            }
        }
        else
        {

            timeBetweenTargetsElapsed += Time.deltaTime;
            if (timeBetweenTargetsElapsed > timeBetweenTargets)
            {

                if (!scarecrow.active)
                {
                    scarecrowReplaced = null;
                    if (!scarecrow.inactive)
                    {
                        // The scarecrow's spot is drawn from all targets, not just unlocked ones,
                        // and is used only if that target is not active; otherwise no scarecrow is
                        // placed this time.
                        TargetCastle randomTarget = targets[Random.Range(0, targets.Count)];
                        if (!randomTarget.active)
                        {
                            scarecrowReplaced = randomTarget;
                            scarecrow.SetActiveWithLocation(randomTarget.transform);
                        }
                    }
                }

                timeBetweenTargetsElapsed = 0;
                bool targetUsed = false;
                // activeTargets must be non-empty here; OnGameStarted fills it with the level-1
                // targets.
                TargetCastle target = activeTargets[Random.Range(0, activeTargets.Count)];
                if (!target.active && !target.inactive && target != scarecrowReplaced && target.myState == TargetCastle.TargetState.Down)
                {
                    numberOfTargets++;
                    targetUsed = true;
                    target.active = true;

                }
                if (!targetUsed)
                {
                    // A miss leaves the timer above any timeBetweenTargets, so the next frame
                    // draws again instead of waiting.
                    timeBetweenTargetsElapsed = 10000;
                    Debug.Log("Missed active target." + Random.value);
                }
            }
        }
    }
}
