/*
 * Drives the paid Highland Run mode with scripted input and checks both the printed scene dump and
 * the live objects. Each test starts scene 1 with StartPaid, then alternates batches of taps,
 * presses, drags and waits with assertions. State carries over between Run calls, so every
 * assertion depends on the simulated time that earlier waits have built up. Shot is a full draw
 * held for 0.2 s, and Active is how barrels, scenery and arrows are counted.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HighlandTests : GameTest
{
    /// <summary>
    /// A full draw and release: press, hold 0.2 s, release. Tests put drags in front of it to aim
    /// before each shot.
    /// </summary>
    static readonly string[] Shot = { "press drawButton", "wait 0.2", "release drawButton" };

    /// <summary>
    /// Looked up afresh on every access, so the rider is still found after a restart or a return to
    /// the menu.
    /// </summary>
    static Transform Rider => GameObject.Find("targetRider").transform;

    /// <summary>
    /// Only objects active in the hierarchy count, so disabled objects are left out of every
    /// barrel, scenery and arrow count.
    /// </summary>
    static List<GameObject> Active<T>() where T : Component =>
        Engine.Objects.FindAll(g => g.activeInHierarchy && g.GetComponent<T>() != null);

    [Theory]
    [InlineData("normalButton", 15f)]
    [InlineData("difficultButton", 20f)]
    [InlineData("expertButton", 30f)]
    public void ARunStartsAtEachDifficultyAfterTheCountdown(string button, float speed)
    {
        // One second into the countdown the counter reads 1, the camera is still at its start
        // point, and the ambient source is silent.
        string counting = StartPaid(1, "tap " + button, "wait 1", "show");
        Assert.Contains("text countText: 1", counting);
        Assert.Contains("camera mainCamera at (0.00, 2.00, 0.00)", counting);
        Assert.Contains("audio ambientSource: volume 0.00", counting);
        Assert.DoesNotContain("playing BowAndArrow", counting);
        Assert.Contains("panel: Countdown", counting);
        // Only the 30-speed row, the expert button, hides the crosshair.
        Assert.Equal(speed == 30, GameObject.Find("crosshair").GetComponent<UIButton>().hidden);

        // After 2.1 s more the countdown is over, but the rider has moved at most 1% of the speed
        // along z.
        string started = Run("wait 2.1", "show");
        Assert.Contains("panel: Overlay", started);
        Assert.Contains("audio musicSource: volume 1.00, playing BowAndArrow", started);
        Assert.InRange(Rider.position.z, 0, speed * 0.01f);
        Run("wait 1");
        // The rider speeds up over time: after 1 s it is between 0.25 and 0.34 times the speed, so
        // 3.75 to 5.1 at Normal's 15.
        Assert.InRange(Rider.position.z, speed * 0.25f, speed * 0.34f);
        Run("wait 2");
        // Two seconds later it is between 2 and 2.17 times the speed, so 30 to 32.55 at Normal.
        Assert.InRange(Rider.position.z, speed * 2f, speed * 2.17f);
    }

    [Fact]
    public void TheWaypointsSpawnRollTipLaunchAndDespawnTheBarrels()
    {
        // The press and release with no wait between them is a short draw. After 0.9 s the first
        // set of three barrels is up.
        StartPaid(1, "tap normalButton", "wait 3.1", "press drawButton", "release drawButton", "wait 0.9");
        Assert.Equal(3, Active<Barrel>().Count);
        // The barrel tipped past 20 degrees about x is the rolling one, and over the next second
        // it comes 4 units closer along z.
        Transform tilted = Active<Barrel>().Find(b => b.transform.eulerAngles.x > 20).transform;
        float z = tilted.position.z;
        Run("wait 1");
        Assert.Equal(z - 4, tilted.position.z, 1);

        Run("wait 7.5");
        Assert.Equal(0, RidingPlayer.score); // the short draw's arrow stays loaded but breaks no barrel
        // After 7.5 s more the cart has tilted to 340 degrees about z. The second set stands
        // between z 100 and 165, and the first set is gone, so three barrels stay active.
        Assert.Equal(340, GameObject.Find("barrelCart").transform.eulerAngles.z, 2);
        Assert.Equal(3, Active<Barrel>().FindAll(b => b.transform.position.z > 100 && b.transform.position.z < 165).Count);
        Assert.Equal(3, Active<Barrel>().Count);
        // Only two scenery parts are active at a time: one behind the rider near z -170 to -200,
        // and one moved ahead to z 300 to 320.
        List<GameObject> scenery = Active<SceneryPart>();
        Assert.Equal(2, scenery.Count);
        Assert.Contains(scenery, p => p.transform.position.z < -170 && p.transform.position.z > -200);
        Transform recycled = scenery.Find(p => p.transform.position.z > 0).transform;
        Assert.InRange(recycled.position.z, 300, 320);

        Run("wait 5.2");
        // Barrels launched past z 200 appear one by one: one after 5.2 s, two after 1.2 s more,
        // and all have despawned 6.6 s later.
        Assert.Single(Active<Barrel>().FindAll(b => b.transform.position.z > 200));
        Run("wait 1.2");
        Assert.Equal(2, Active<Barrel>().FindAll(b => b.transform.position.z > 200).Count);
        Run("wait 6.6");
        Assert.Empty(Active<Barrel>());

        Run("wait 50");
        // UnityEngine.Object's == operator reports a destroyed object as null, which a plain null
        // assertion would not see.
        Assert.True(recycled == null); // it streamed back past the rider and was recycled again
        scenery = Active<SceneryPart>();
        Assert.Equal(2, scenery.Count);
        Assert.All(scenery, p => Assert.InRange(p.transform.position.z, -600, 400));
    }

    [Fact]
    public void AnArrowThatStrikesABarrelScoresItsDistanceAndItsBonus()
    {
        // The short press and release, then a drag of 23, only aim, so no arrow has been fired
        // yet.
        StartPaid(1, "tap normalButton", "wait 3.1", "press drawButton", "release drawButton", "drag 23 0");
        Assert.Equal(0, RidingPlayer.arrowsFired);

        string hit = Run(Shot) + Run("release drawButton", "wait 1", "show"); // a stray release loads no arrow
        // A hit scores 50 plus its bonus distance, and that distance must lie between 35 and 40,
        // so a distance of 37 shows 87 on the overlay.
        int distance = RidingPlayer.currentBonusDistance;
        Assert.InRange(distance, 35, 40);
        Assert.Equal(distance, RidingPlayer.longestDistanceHit);
        Assert.Equal(50 + distance, RidingPlayer.score);
        Assert.Contains("text overlayScore: " + (50 + distance), hit);
        Assert.Contains("text distanceText: + " + distance, hit);
        Assert.Contains("text timeText: 5.", hit);
        Assert.Contains("audio bowSource: volume 1.00, last one-shot BowFire", hit);

        Run("drag -49 7");
        Run(Shot);
        Run("wait 1");
        int farther = RidingPlayer.currentBonusDistance;
        Assert.True(farther > distance);
        // The second, farther hit adds 100 plus its own distance, so hits of 37 and then 42 give
        // 50 + 37 + 100 + 42 = 229.
        Assert.Equal(50 + distance + 100 + farther, RidingPlayer.score);
        Assert.Equal((2, 2), (RidingPlayer.arrowsFired, RidingPlayer.arrowsHit));

        Run("wait 7.5");
        Assert.Equal(3, Active<Barrel>().Count); // set 0 went with its broken barrels, set 1 stands whole
        // Both spent arrows stay active for a while: one goes after 0.5 s, the other after 1.3 s
        // more.
        Assert.Equal(2, Active<ArrowRiding>().Count);
        Run("wait 0.5");
        Assert.Single(Active<ArrowRiding>());
        Run("wait 1.3");
        Assert.Empty(Active<ArrowRiding>());
    }

    [Theory]
    [InlineData("normalButton", "Normal", 7, 0)]
    [InlineData("expertButton", "RobinHood", 9, 1000)]
    public void TheRunEndsWithTheAccuracyBonusAndTheHighScoreSavedAndPosted(string button, string key, int board, int stored)
    {
        // Only the expert row seeds a stored best, so the saved high score is checked as the
        // larger of the stored value and the new total. Save flushes the value before the scene
        // starts.
        if (stored > 0) PlayerPrefs.SetInt("RidingHighScore" + key, stored);
        PlayerPrefs.Save();
        string printed = StartPaid(1, "tap " + button, "wait 3.1", "drag 23 0");
        // The first aimed shot hits and the second, after a 300-unit drag, misses, giving one hit
        // in two shots and the 50% accuracy line.
        printed += Run(Shot) + Run("wait 1", "drag 300 0") + Run(Shot);
        int score = RidingPlayer.score;
        printed += Run("wait 25", "show");
        // At 50% accuracy the bonus is half the score, using integer division, so a score of 87
        // ends as 87 + 43 = 130. The posted score is this total, not the best.
        int total = score + score / 2, best = System.Math.Max(stored, total);
        Assert.Equal(total, RidingPlayer.score);
        Assert.Contains("text accuracyText: Accuracy: 50%", printed);
        Assert.Contains("text bonusText: Accuracy Bonus: " + score / 2, printed);
        Assert.Contains("text scoreText: Score: " + total, printed);
        Assert.Contains("text highScoreText: High Score: " + best, printed);
        Assert.Equal(best, PlayerPrefs.GetInt("RidingHighScore" + key));
        Assert.Contains($"MultiNet: score {total} posted on board {board}", printed);
        Assert.Contains("panel: Complete", printed);
        Assert.DoesNotContain("playing BowAndArrow", printed);
        Assert.Contains("audio ambientSource: volume 0.20, playing Ambient", printed);
        Assert.Contains("panel: Menu", Run("tap completeMainMenu", "show"));
    }

    [Fact]
    public void PauseResumeRestartMainMenuAndReturn()
    {
        StartPaid(1, "tap normalButton", "wait 5");
        // While paused for 1 s the rider keeps its z to one decimal place. One second after
        // resuming it has moved on by 10 to 16 units.
        float z = Rider.position.z;
        string paused = Run("tap pauseButton", "wait 1", "show");
        Assert.Equal(z, Rider.position.z, 1);
        Assert.Contains("panel: Pause", paused);
        Assert.DoesNotContain("playing BowAndArrow", paused);

        string resumed = Run("tap resumeButton", "wait 1", "show");
        Assert.InRange(Rider.position.z, z + 10, z + 16);
        Assert.Contains("playing BowAndArrow", resumed);
        Assert.Contains("panel: Overlay", resumed);

        // Restart is reached through the pause panel. One second later the barrels are cleared and
        // the countdown shows 1, and 3 s later play is back with a fresh set of three.
        string restarted = Run("tap pauseButton", "tap restartButtonPause", "wait 1", "show");
        Assert.Empty(Active<Barrel>());
        Assert.Contains("panel: Countdown", restarted);
        Assert.Contains("text countText: 1", restarted);
        Assert.Contains("camera mainCamera at (0.00, 2.00, 0.00)", restarted);
        Assert.Contains("panel: Overlay", Run("wait 3", "show"));
        Assert.Equal(3, Active<Barrel>().Count);

        // Going to the menu clears the barrels, swaps mainCamera for sceneCamera and puts the
        // rider back at z 0.
        string menu = Run("tap pauseMainMenu", "wait 1", "show");
        Assert.Empty(Active<Barrel>());
        Assert.Contains("panel: Menu", menu);
        Assert.Contains("camera sceneCamera", menu);
        Assert.DoesNotContain("camera mainCamera", menu);
        Assert.Equal(0, Rider.position.z);

        Assert.Contains("panel: MainMenu", Run("tap returnButton", "show"));
        Assert.Contains("text roundText: Round 1", Run("tap normalButton", "show"));
    }
}
