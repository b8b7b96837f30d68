/*
 * Plays the village archery mode with scripted input and checks the player's position, the arrow,
 * cameras, wind and score against the scene state. Shot holds the draw for 0.5 s, and PlayRounds
 * follows each shot with 5 s so the round can finish. Ring turns an arrow's distanceFromTarget
 * into the ring score the game should have shown. Player, Nocked and FirstPerson look their
 * objects up on each access, so they follow whatever is current after a round or a replay.
 */
using System;
using UnityEngine;
using Xunit;

public class VillageTests : GameTest
{
    static readonly string[] Shot = { "press drawButton", "wait 0.5", "release drawButton" };

    static Player Player => (Player)UnityEngine.Object.FindObjectOfType(typeof(Player));
    /// <summary>
    /// The arrow the arrow manager holds right now, which changes after every shot.
    /// </summary>
    static Arrow Nocked => Player.arrowManager.currentArrow.GetComponent<Arrow>();
    static Camera FirstPerson => GameObject.Find("firstPersonCamera").GetComponent<Camera>();

    string PlayRounds(int rounds)
    {
        string printed = "";
        // Each Run returns only its own batch's output, so the printed text is joined across
        // rounds.
        for (int i = 0; i < rounds; i++) printed += Run(Shot) + Run("wait 5");
        return printed;
    }

    /// <summary>
    /// FindIndex returns the first radius not smaller than the distance, and the score is 10 minus
    /// that index; past the last radius FindIndex gives -1 and the score is 0. For example, 0.2 is
    /// beyond 0.1755 but within 0.2343 at index 1, scoring 9.
    /// </summary>
    static int Ring(float distance)
    {
        float[] rings = { 0.1755f, 0.2343f, 0.3137f, 0.4019f, 0.4906f, 0.5849f, 0.6742f, 0.7698f, 0.861f, 0.9637f };
        int index = Array.FindIndex(rings, r => distance <= r);
        return index < 0 ? 0 : 10 - index;
    }

    [Theory]
    [InlineData("normalButton", 0, 1f)]
    [InlineData("difficultButton", 1, 2.5f)]
    [InlineData("expertButton", 2, 4f)]
    public void AGameStartsAtEachDifficulty(string button, int level, float maxWind)
    {
        // The Normal row waits 357 s before tapping so the existing note on the sound check holds;
        // the other rows start at once.
        string shown = Start(level == 0 ? "wait 357" : "wait 0", "tap " + button, "wait 3.5", "show");
        Assert.Equal(level, Player.currentLevel);
        Assert.Equal(Player.levels[level].spawnLocations[0].location.position.z, Player.transform.position.z);
        // The nocked arrow sits at ArrowSpawn along z, to three decimal places.
        Assert.Equal(GameObject.Find("ArrowSpawn").transform.position.z, Nocked.transform.position.z, 3);
        Assert.Contains("text roundText: Round 1", shown);
        Assert.Contains("panel: GameUI", shown);
        Assert.InRange(Math.Abs(((WindManager)UnityEngine.Object.FindObjectOfType(typeof(WindManager))).velocity.x), 0, maxWind);
        // Only Expert, level 2, leaves out the wind text and hides the crosshair. The wind bound
        // per difficulty is 1, 2.5 and 4.
        Assert.Equal(level == 2, shown.IndexOf("text windText: Wind: ", StringComparison.Ordinal) < 0);
        Assert.Equal(level == 2, GameObject.Find("crosshair").GetComponent<UIButton>().hidden);
        Assert.Contains("camera firstPersonCamera", shown);
        Assert.Contains("audio soundPlayer: volume 0.00", shown); // at Normal, after the theme's restart at 360 s
    }

    [Fact]
    public void DragAimsAndTheDrawButtonDrawsFiresOrCancels()
    {
        Start("tap normalButton");
        float yaw = FirstPerson.transform.eulerAngles.y;
        Run("drag 10 0");
        // A 10-unit drag turns the yaw by 2 degrees, which matches the 0.2 sensitivity in force
        // while the bow is not drawn.
        Assert.Equal(yaw + 2f, FirstPerson.transform.eulerAngles.y, 2);

        Run("press drawButton", "wait 0.1");
        var bow = (Bow)UnityEngine.Object.FindObjectOfType(typeof(Bow));
        // After holding for 0.1 s, drawn is about half, the bow animation has advanced, the view
        // narrows below 60 and the sensitivity drops tenfold to 0.02.
        Assert.InRange(bow.drawn, 0.4f, 0.6f);
        Assert.True(bow.animation["Take 001"].time > 0);
        Assert.True(FirstPerson.fieldOfView < 60);
        Assert.Equal(0.02f, FirstPerson.GetComponent<SmoothMouseLook>().touchSensitivityX, 4);

        // Release restores the field of view and the sensitivity, and the shot then switches to
        // dynamicCamera.
        Run("release drawButton");
        Assert.Equal(60, FirstPerson.fieldOfView);
        Assert.Equal(0.2f, FirstPerson.GetComponent<SmoothMouseLook>().touchSensitivityX, 4);
        Assert.Contains("camera dynamicCamera", Run("wait 0.1", "show"));
    }

    [Fact]
    public void AShortDrawCancelsAndKeepsTheArrow()
    {
        Start("tap normalButton");
        Arrow arrow = Nocked;
        Run("press drawButton");
        Assert.True(FirstPerson.fieldOfView < 60);
        // With no wait between press and release the draw is too short to fire. The camera stays
        // first person, the arrow stays loaded near z 0.2 to 0.6, and the draw button stays
        // visible.
        string shown = Run("release drawButton", "wait 1", "show");
        Assert.Equal(60, FirstPerson.fieldOfView);
        Assert.Contains("camera firstPersonCamera", shown);
        Assert.True(((InputManager)UnityEngine.Object.FindObjectOfType(typeof(InputManager))).arrowLoaded);
        Assert.InRange(arrow.transform.position.z, 0.2f, 0.6f);
        Assert.False(GameObject.Find("drawButton").GetComponent<UIButton>().hidden);
    }

    [Fact]
    public void TheRingOfTheTipIsTheScoreAndABoundaryCatchIsAMiss()
    {
        Start("tap normalButton");
        string flight = Run(Shot) + Run("wait 0.3", "show");
        Assert.Contains("camera dynamicCamera", flight);
        string landed = Run("wait 0.6", "show");
        // The tip's distance, run through Ring, must match both the +N shown and the overlay
        // score.
        int ring = Ring(Nocked.distanceFromTarget);
        Assert.True(ring > 0);
        Assert.Contains("text scoreMissText: +" + ring, landed);
        Assert.Contains("text overlayScore: " + ring, landed);
        Assert.Contains("camera firstPersonCamera", Run("wait 4", "show"));

        // A 200-unit turn sends the arrow wide, so the boundary catch shows Miss and the score
        // stays at the first ring.
        string missed = Run("drag 200 0") + Run(Shot) + Run("wait 2", "show");
        Assert.Contains("text scoreMissText: Miss", missed);
        Assert.Contains("text overlayScore: " + ring, missed);
    }

    [Fact]
    public void EachRoundMovesThePlayerTurnsTheTargetAndChangesTheWind()
    {
        Start("tap normalButton");
        var wind = (WindManager)UnityEngine.Object.FindObjectOfType(typeof(WindManager));
        float firstWind = wind.velocity.x;
        string shown = PlayRounds(1) + Run("show");
        // After one round the player stands at the level's second spawn location, the target rig
        // has turned to 352 degrees and the wind has changed.
        Assert.Equal(Player.levels[0].spawnLocations[1].location.position.x, Player.transform.position.x, 3);
        Assert.Equal(352f, GameObject.Find("targetRig").transform.eulerAngles.y, 2);
        Assert.NotEqual(firstWind, wind.velocity.x);
        Assert.Contains("text roundText: Round 2", shown);
        Assert.Equal(GameObject.Find("ArrowSpawn").transform.position.x, Nocked.transform.position.x, 3);
    }

    [Fact]
    public void TheApplesHitInTheBonusRoundScoresTen()
    {
        Start("tap normalButton");
        // Four full rounds lead to the bonus round, where arrowNPC stands at CharacterSpawn.
        PlayRounds(4);
        Assert.Contains("text roundText: Bonus Round", Run("show"));
        Assert.Equal(GameObject.Find("CharacterSpawn").transform.position, GameObject.Find("arrowNPC").transform.position);
        int before = Player.GameScore;
        Run(Shot);
        Run("wait 3");
        Assert.Equal(before + 10, Player.GameScore);

        // The reused bonus arrow's miss timer starts afresh: a miss counts after the full 3 s.
        Run("tap replayButton", "wait 3");
        PlayRounds(4);
        // Aiming 440 units up misses everything: the state is still Playing at 2.9 s and has
        // become AtGameComplete by 3.2 s.
        Run("drag 0 440");
        Run(Shot);
        Run("wait 2.9");
        Assert.Equal(GameManager.GameState.Playing, GameManager.State);
        Run("wait 0.3");
        Assert.Equal(GameManager.GameState.AtGameComplete, GameManager.State);
    }

    [Fact]
    public void HittingTheCharacterMakesARagdollAndScoresNothing()
    {
        Start("tap normalButton");
        PlayRounds(4);
        int before = Player.GameScore;
        // A small downward drag aims at the character. The hit replaces arrowNPC with a ragdoll
        // and adds nothing, and a replay removes the ragdoll.
        Run("drag 0 -10");
        Run(Shot);
        Run("wait 4");
        Assert.NotNull(GameObject.Find("ragdoll"));
        Assert.Null(GameObject.Find("arrowNPC"));
        Assert.Equal(before, Player.GameScore);
        Run("tap replayButton", "wait 0.1");
        Assert.Null(GameObject.Find("ragdoll"));
    }

    [Fact]
    public void NoHitInTimeInTheBonusRoundIsAMiss()
    {
        Start("tap normalButton");
        PlayRounds(4);
        int before = Player.GameScore;
        Run("drag 0 440");
        Run(Shot);
        Assert.Contains("panel: GameComplete", Run("wait 3.5", "show"));
        Assert.Equal(before, Player.GameScore);
    }

    [Theory]
    [InlineData("difficultButton", 1, 0)]
    [InlineData("expertButton", 2, 500)]
    public void TheGameEndsAfterFiveRoundsWithTheHighScoreSavedAndPosted(string button, int level, int stored)
    {
        // High scores are keyed by level plus one, so Difficult uses VillageHighScore2 and Expert
        // VillageHighScore3. The larger of the stored and new score is saved and posted on the
        // board numbered by the level.
        if (stored > 0) PlayerPrefs.SetInt("VillageHighScore" + (level + 1), stored);
        PlayerPrefs.Save();
        string printed = Start("tap " + button);
        printed += PlayRounds(5) + Run("wait 1", "show");
        int best = Math.Max(stored, Player.GameScore);
        Assert.Contains("text finalScoreText: Score: " + Player.GameScore, printed);
        Assert.Contains("text highScoreText: High Score: " + best, printed);
        Assert.Equal(best, PlayerPrefs.GetInt("VillageHighScore" + (level + 1)));
        Assert.Contains($"MultiNet: score {best} posted on board {level}", printed);
        Assert.Contains("panel: GameComplete", printed);
        Assert.Contains("camera sceneCamera", printed);
        // After the game the bow mesh is hidden and the theme plays at 0.20.
        Assert.False(GameObject.Find("bowMesh").GetComponent<SkinnedMeshRenderer>().enabled);
        Assert.Contains("audio soundPlayer: volume 0.20", printed);
    }
}
