/*
 * xUnit tests that drive the host scene through settings and steps, then check the printed state
 * line and the game's statics. Parallel runs are off because the engine objects, prefs, scores and
 * fail count are static and shared. Each test starts through Play, which clears prefs, scores and
 * the fail count before building. The clock in t= is never reset, so tests reason about relative
 * times, not absolute ones.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host's scene: the bike starts at x 10; level i of world row w has its finish line at x 100 w + 10 i, y 0,
// and its moving object at (60 + i, 5), moved by (3, -2).
public class JobTests
{
    /// <summary>Clears the saved prefs and GameController's static scores and counters, applies the settings,
    /// builds the scene and runs the steps; returns the last state line.</summary>
    static string Play(string settings, params string[] steps)
    {
        PlayerPrefs.DeleteAll();
        // Copying fixedscores keeps the base table unchanged when a test lowers a score.
        GameController.levelscores = (int[])GameController.fixedscores.Clone();
        GameController.totalFails = 0;
        // An empty settings string gives no settings, so every default applies.
        Host.Start(settings.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        string line = null;
        foreach (var step in steps) line = Host.Step(step);
        return line;
    }

    static void Has(string line, params string[] parts)
    {
        foreach (var part in parts) Assert.Contains(part, line);
    }

    /// <summary>Runs the step and checks that it loaded "1GamePlay" again: the host built the scene anew.</summary>
    static void Reloads(string step)
    {
        var game = Host.Game;
        Has(Host.Step(step), "scene=1GamePlay");
        // Build creates a new GameController, so a different reference shows that the scene was
        // rebuilt.
        Assert.NotSame(game, Host.Game);
    }

    [Fact]
    public void FailShowsCountdownThenFailPageOncePerScene()
    {
        // Counting from the fail step's frame, the first check comes 4.92 s later and the second
        // 5.04 s later, so the countdown's end must fall between them.
        Has(Play("", "fail", "wait:4.9"), "prefail=on", "failpage=off", "levelscore=1000 fails=0");
        Has(Host.Step("wait:0.1"), "prefail=off", "failpage=on", "levelscore=900 fails=1");
        Has(Host.Step("fail"), "prefail=off");
        Has(Host.Step("wait:6"), "levelscore=900 fails=1");
    }

    [Fact]
    public void RepeatedFailsFloorTheScoreAtHalfAndWrapTheCountAt15()
    {
        Play("");
        for (int i = 0; i < 15; i++) GameController.Instance.MakeFullFail();
        Assert.Equal(500, GameController.levelscores[0]);
        Assert.Equal(0, GameController.totalFails);
    }

    [Fact]
    public void VideoDuringCountdownReloadsWithoutFail()
    {
        Play("", "fail", "wait:1");
        Reloads("video");
        Has(Host.Step("wait:6"), "prefail=off", "failpage=off", "levelscore=1000 fails=0");
    }

    [Fact]
    public void LosingOpensFailPageAtOnceAndIgnoresLaterFails()
    {
        Has(Play("", "lose"), "failpage=on");
        Has(Host.Step("fail"), "prefail=off");
        Has(Host.Step("wait:6"), "levelscore=1000 fails=0");
    }

    [Fact]
    public void CompletingSavesPaysUnlocksAndOpensThePageAfterEffects()
    {
        // With W1-L1's finish at (110, 0), the expected effect points are offsets (-3, -3), (-3,
        // -6), (-1.5, -6) and (0, -6) from it; the page opens between the 1.4 s and 1.6 s checks.
        Has(Play("level=1", "finish", "wait:1.4"), "completepage=off", "total=1000 unlocked=2/2/0 coins=2000 reward=2000 summary=1000|2000|1000",
            "effects=(107, -3) (107, -6) (108.5, -6) (110, -6)");
        Has(Host.Step("wait:0.2"), "completepage=on");
    }

    [Fact]
    public void CompletionAddsTheReducedScoreOnceThenRestoresIt()
    {
        // The fail lowers level 1 to 900; finishing adds 900 to the total and puts the score back
        // to 1000, and a second finish changes nothing.
        Has(Play("", "fail", "wait:6", "finish"), "levelscore=1000", "total=900");
        Has(Host.Step("finish"), "total=900 unlocked=2/2/0 coins=2000");
    }

    [Theory]
    [InlineData("unlocked=5 level=2", "unlocked=5/5/0 coins=0 reward=0")]
    [InlineData("daily=1", "unlocked=1/1/0 coins=0 reward=1000 summary=1000|1000|1000")]
    [InlineData("world=2", "unlocked=2/0/2 coins=2000")]
    public void UnlockAndCoinsFollowTheLevelTheChallengeAndTheWorld(string settings, string expected)
    {
        Has(Play(settings, "finish"), expected);
    }

    [Fact]
    public void MultiplayerMeasuresTheDistanceAndOnlyOpensThePage()
    {
        Has(Play("world=3 level=2 multi=1", "finish", "wait:2"), "completepage=on", "total=0 unlocked=0/0/0 coins=0");
        // 310 is the finish of world 3 level 2 at x 320, less the bike's start at x 10.
        Assert.Equal(310, BikeUpgrade.Instance.distance);
    }

    [Fact]
    public void FailPageButtonsWorkOnceReady()
    {
        Play("", "fail", "wait:5");
        var game = Host.Game;
        // 5.04 s after the fail frame, this tap leaves the same controller in place; a second
        // later the same tap reloads.
        Host.Step("tap:Levelreplay");
        Assert.Same(game, Host.Game);
        Host.Step("wait:1");
        Reloads("tap:Levelreplay");
        Has(Play("", "fail", "wait:6", "tap:Home"), "scene=2StuntmasterMenu", "fails=0");
    }

    [Fact]
    public void LevelsLoadFromTheChosenWorldsRow()
    {
        // Set on beforehand, so the assertion below shows that loading turns fog off.
        RenderSettings.fog = true;
        Play("level=3");
        Assert.Equal("W1-L3(Clone)", LevelsManager.Instance.currentLvlObj.name);
        Assert.Equal("Sky1", RenderSettings.skybox.name);
        Assert.False(RenderSettings.fog);
        Play("world=4 level=2");
        Assert.Equal("W4-L2(Clone)", UnityEngine.Object.FindObjectOfType<Levelhandler>().name);
        Assert.Equal("Sky4", RenderSettings.skybox.name);
    }

    [Fact]
    public void OnlyTheBikeMovesTheObjectAndOnlyOnce()
    {
        // The untagged rock leaves level 1's block at (61, 5); the bike moves it by (3, -2) to
        // (64, 3), and a second ride leaves it there.
        Has(Play("", "rock", "wait:2"), "ramp=(61, 5)");
        Host.Step("ramp");
        Has(Host.Step("wait:2"), "ramp=(64, 3)");
        Host.Step("ramp");
        Has(Host.Step("wait:2"), "ramp=(64, 3)");
    }

    [Fact]
    public void TapToPlayReloadsTheGameplay()
    {
        Play("", "finish", "wait:2");
        Reloads("tap:TapToPlay");
    }
}
