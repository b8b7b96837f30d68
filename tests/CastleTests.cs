/*
 * Drives the castle archery game through GameTest's Run with scripted input strings such as tap,
 * press, release, drag, wait and show, then checks the game's objects and static fields. Small
 * helpers find live objects, list the raised targets, pick a target's active zone and work out the
 * score a hit on it should give. Aim turns a target point into a drag that faces it from the
 * current camera angles, and Shoot chains that drag with a timed draw and release. Every test
 * begins with StartPaid, and the text each run returns is searched for expected lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static CastleGameManager;
using static TargetCastle.TargetState;

public class CastleTests : GameTest
{
    /// <summary>
    /// The cast goes through object because T has no constraint; nothing active of that type gives
    /// null.
    /// </summary>
    static T Find<T>() => (T)(object)UnityEngine.Object.FindObjectOfType(typeof(T));
    static TargetManager Targets => Find<TargetManager>();
    static List<TargetCastle> All => Targets.targets;
    static List<TargetCastle> Raised => All.FindAll(t => t.myState == Up);
    static Transform Eye => Camera.main.transform;
    /// <summary>
    /// The one active zone decides a hit's value; First throws when none of the three is active.
    /// </summary>
    static GameObject Zone(TargetCastle t) => new[] { t.targetBig, t.targetMedium, t.targetSmall }.First(z => z.active);
    /// <summary>
    /// The tests expect three after three scarecrow hits and none after a replay.
    /// </summary>
    static int Arrows => Engine.Objects.Count(g => g.name == "inactiveArrow" && g.active);

    /// <summary>
    /// A small-zone hit on a level 2 target gives 10 × 1.5 × 1.5 = 22.5, truncated to 22; level 0
    /// gives 0, and a level above 3 falls outside the array and throws.
    /// </summary>
    static int Value(TargetCastle t) =>
        (int)(10 * Zone(t).name switch { "TargetZoneSmall" => 1.5f, "TargetZoneMedium" => 1.2f, _ => 1f } * new[] { 0, 1f, 1.5f, 2f }[t.level]);

    /// <summary>Turns the look from where it is onto a point, allowing for a full draw's drop.</summary>
    static string Aim(Vector3 at)
    {
        // d starts 0.5 ahead of the eye along z; t is its length over 65, and the drop is half of
        // 9.81 times t times t plus one frame.
        Vector3 d = at - Eye.position - new Vector3(0, 0, 0.5f), e = Eye.eulerAngles;
        float t = d.magnitude / 65f, drop = 4.905f * t * (t + Time.frameTime);
        // Both angles are taken relative to the current look: yaw above 180 counts as negative,
        // and pitch is negated because a positive x angle tilts the view down.
        double yaw = Math.Atan2(d.x, d.z) * 180 / Math.PI - (e.y > 180 ? e.y - 360 : e.y);
        double pitch = Math.Atan2(d.y + drop, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI - (e.x > 180 ? 360 - e.x : -e.x);
        // Five drag units per degree, as a drag of 10 turns the view 2 degrees in the third test;
        // invariant formatting keeps a dot as the decimal sign in any culture.
        return FormattableString.Invariant($"drag {yaw * 5} {pitch * 5}");
    }

    /// <summary>
    /// Returns Run's text so that the output of several shots can be joined and searched.
    /// </summary>
    string Shoot(Vector3 at) => Run(Aim(at), "press drawButton", "wait 0.2", "release drawButton", "wait 0.4");

    [Theory]
    [InlineData("normalButton", GameDifficulty.Normal, 10f, 3, false)]
    [InlineData("difficultButton", GameDifficulty.Difficult, 8f, 4, false)]
    [InlineData("expertButton", GameDifficulty.RobinHood, 5f, 5, true)]
    public void AGameStartsAtEachDifficulty(string button, GameDifficulty level, float upTime, int setSize, bool noCrosshair)
    {
        PlayerPrefs.SetInt("GameSound", 1);
        PlayerPrefs.Save();
        // At Normal the 357 s wait plus 3.5 s after the tap goes past the 360 s mark.
        string shown = StartPaid(2, level == GameDifficulty.Normal ? "wait 357" : "wait 0", "tap " + button, "wait 3.5", "show");
        Assert.Equal(level, difficulty);
        Assert.All(All, t => Assert.Equal(upTime, t.resetTime));
        Assert.Equal(setSize, Targets.numberOfTargetsInSet);
        Assert.Equal(noCrosshair, GameObject.Find("crosshair").GetComponent<UIButton>().hidden);
        Assert.Equal(new[] { 1 }, All.Where(t => t.active).Select(t => t.level).Distinct());
        Assert.True(GameObject.Find("bowMesh").GetComponent<SkinnedMeshRenderer>().enabled);
        // At Normal the theme restarts at 360 s, after its fade to silence.
        foreach (string line in new[] { "camera firstPersonCamera", "panel: GameUI", "text scoreText: 0", "audio oneshotReference: volume 0.00, playing Theme" })
            Assert.Contains(line, shown);
    }

    [Fact]
    public void TargetsRiseInSetsStayUpFallAndStagesAddLevels()
    {
        StartPaid(2, "tap normalButton", "wait 0.6");
        Assert.Single(All, t => t.active);
        // Three seconds after the tap the clock reads 41; a fresh game reads 44 in the pause test.
        Assert.Contains("text timeRemaining: Time: 41", Run("wait 2.4", "show"));
        Assert.Equal("Time: 41", Find<CastleL>().timeText.Text);
        var set = Raised;
        Assert.Equal(3, set.Count);
        // The extra 50 is expected once every target of the raised set has been hit.
        int expected = set.Sum(Value) + 50;
        foreach (TargetCastle t in set) Shoot(Zone(t).transform.position);
        Assert.Equal(expected, ScoreManager.score);

        var since = new Dictionary<TargetCastle, float>();
        float longest = 0, firstLevel2 = 0;
        // The loop clock starts at 5, close to the 3 s already waited plus 0.6 s for each shot,
        // and only measures spans, so a small offset does not matter.
        for (float at = 5; at < 44; at += 0.1f)
        {
            Run("wait 0.1");
            Assert.InRange(All.Count(t => t.active), 0, 3);
            // since keeps the time each target was first seen Up; when the target leaves Up, the
            // span is measured and the entry is dropped, so a later rise starts a new span.
            foreach (TargetCastle t in All)
                if (t.myState == Up) since.TryAdd(t, at);
                else if (since.Remove(t, out float from)) longest = Math.Max(longest, at - from);
            if (firstLevel2 == 0 && All.Any(t => t.active && t.level == 2)) firstLevel2 = at;
            TargetCastle scarecrow = Targets.scarecrow;
            // While the scarecrow is up, some hidden target must stand at its position, within
            // 1e-3.
            if (scarecrow.myState == Up)
                Assert.Contains(All, t => !t.active && Vector3.Distance(t.transform.position, scarecrow.transform.position) < 1e-3f);
        }
        // 10 to 10.2 s matches Normal's up time of 10 from the first test, allowing for 0.1 s
        // sampling and float drift in at.
        Assert.InRange(longest, 10f, 10.2f);
        Assert.InRange(firstLevel2, 20f, 44f);
    }

    [Fact]
    public void ShotsScoreByZoneAndLevelAndTheScarecrowByPart()
    {
        StartPaid(2, "tap expertButton", "drag 10 0");
        // Expert turns 2 degrees for a drag of 10; the same drag while drawn adds only 1.
        Assert.Equal(2f, Eye.eulerAngles.y, 2);
        Assert.Contains("fov 40", Run("press drawButton", "wait 0.2", "show"));
        Run("drag 10 0", "release drawButton");
        Assert.Equal(3f, Eye.eulerAngles.y, 2);
        // Only one arrow counts for the release before this one and this zero-length draw
        // together; a draw held 0.02 s then counts as the second.
        Run("press drawButton", "release drawButton");
        Assert.Equal(1, ScoreManager.arrowsFired);
        Run("press drawButton", "wait 0.02", "release drawButton");
        Assert.Equal(2, ScoreManager.arrowsFired);

        Run("wait 31");
        Assert.Equal(Up, Targets.scarecrow.myState);
        // The three offsets from the scarecrow's base are expected to earn 10, 5 and 3.
        foreach (Vector3 part in new Vector3[] { new(0, 3.5f, 0), new(0, 2.5f, 0), new(0.65f, 3.15f, 0) })
            Shoot(Targets.scarecrow.transform.position + part);
        Assert.Equal(10 + 5 + 3, ScoreScarecrow.scarecrowBonus);
        Assert.Equal(3, Arrows);

        // One raised target each of level 2 and level 3; the count check makes sure both are
        // present.
        var hit = Raised.Where(t => t.level > 1).GroupBy(t => t.level).Select(g => g.First()).ToList();
        Assert.Equal(2, hit.Count);
        foreach (TargetCastle t in hit) Shoot(Zone(t).transform.position);
        // The score holds only these two hits, so the scarecrow shots add nothing to it.
        Assert.Equal(hit.Sum(Value), ScoreManager.score);
        Assert.All(hit, t => Assert.NotEqual(Up, t.myState));
        Assert.Equal(2, GameObject.Find("targetParticles").GetComponent<ParticleSystem>().timesPlayed);
        string wall = Shoot(new Vector3(0, 0.6f, 14.75f)) + Shoot(new Vector3(0, 0.6f, 14.75f)); // the second meets the first
        Assert.DoesNotContain("Exception", wall);
        // 9 fired: two early shots, three at the scarecrow, two at targets and two at the wall; 5
        // hit: the three scarecrow shots and the two targets.
        Assert.Equal((9, 5), (ScoreManager.arrowsFired, ScoreManager.arrowsHit));
        Run("tap replayButton", "wait 0.1");
        Assert.Equal(0, Arrows);
    }

    [Theory]
    [InlineData("normalButton", "Normal", 4, 0)]
    [InlineData("difficultButton", "Difficult", 5, 0)]
    [InlineData("expertButton", "RobinHood", 6, 500)]
    public void TheEndShowsTotalsKeepsTheHighScoreAndPostsIt(string button, string key, int board, int stored)
    {
        PlayerPrefs.SetInt("CastleHighScore" + key, stored);
        PlayerPrefs.Save();
        StartPaid(2, "tap " + button, "wait 3");
        TargetCastle target = Raised[0];
        // With both shots hitting, accuracy is 100% and its bonus equals the target's value, so a
        // small-zone level 1 hit worth 15 gives 15 + 15 + 10 = 40; at expert the stored 500 stays
        // the best.
        int score = Value(target), total = score * 2 + 10, best = Math.Max(stored, total);
        string end = Shoot(Zone(target).transform.position) + Shoot(Targets.scarecrow.transform.position + new Vector3(0, 3.5f, 0));
        // 45 s runs past the clock's 44 into the end screen.
        end += Run("wait 45", "show");
        foreach (string line in new[] { "Accuracy: 100%", "Accuracy Bonus: " + score, "Scarecrow Bonus: 10", "gameEndScoreText: Score: " + total,
                                        "High Score: " + best, $"MultiNet: score {total} posted on board {board}", "camera completeCamera", "panel: GameComplete" })
            Assert.Contains(line, end);
        // The key for the difficulty must hold the larger of the old and the new score.
        Assert.Equal(best, PlayerPrefs.GetInt("CastleHighScore" + key));
        Assert.DoesNotContain("Exception", end);
        Assert.Contains("panel: GameUI", Run("tap replayButton", "show"));
    }

    [Fact]
    public void PauseFreezesThenResumeReplayMainMenuAndReturn()
    {
        StartPaid(2, "tap difficultButton", "wait 1", "press drawButton");
        float drawn = Find<InputManagerCastle>().drawnPercentage;
        string paused = Run("tap pauseButton", "show");
        Assert.Contains("panel: Pause", paused);
        var poses = All.Select(t => t.transform.rotation).ToList();
        // Drops each line from "audio " to its end, so only the frozen state is compared.
        string Still(string shown) => Regex.Replace(shown, "audio .*\n", ""); // the theme's fade goes on
        Assert.Equal(Still(paused), Still(Run("wait 3", "show")));
        Assert.Equal(drawn, Find<InputManagerCastle>().drawnPercentage);
        Assert.Equal(poses, All.Select(t => t.transform.rotation));

        string resumed = Run("tap resumeButton", "wait 1", "release drawButton", "show");
        // 44 minus 1 s before the pause and 1 s after it: the 3 paused seconds did not count.
        Assert.Contains("Time: 42", resumed);
        Assert.Contains("panel: GameUI", resumed);
        Assert.Equal(1, ScoreManager.arrowsFired);
        // Replay resets the clock and the fired count but keeps the difficulty.
        Assert.Contains("Time: 44", Run("tap replayButton", "wait 0.1", "show"));
        Assert.Equal(0, ScoreManager.arrowsFired);
        Assert.Equal(GameDifficulty.Difficult, difficulty);

        string menu = Run("tap pauseButton", "tap pauseMainMenu", "show");
        Assert.Contains("MultiNet: button shown", menu);
        Assert.Contains("panel: MainMenu", menu);
        Assert.Contains("camera sceneCamera", menu);
        // Leaving through the main menu sets the state back to None.
        Assert.Equal(GameState.None, state);
        Assert.Contains("castleButton: Castle", Run("tap returnButton", "show"));
        Assert.Equal(0, Application.loadedLevel);
    }
}
