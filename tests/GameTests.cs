/*
 * Plays the Level1, Robot and GameOver scenes end to end through Program's Start, Click, Wait and
 * Screen. Each test checks the printed screen text or Engine.Scene. Engine state is static and
 * shared, so parallel runs are turned off, and each test begins with Program.Start, whose load
 * drops the previous scene's objects. Line picks one character's screen line by name, and Swap
 * clicks two characters on the y = 0 row, one frame each.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the scenes that the example builds by clicks and frames, as the player does.</summary>
public class GameTests
{
    /// <summary>
    /// Single throws unless exactly one line starts with two spaces, the name and a space, so the
    /// name must be one of the five characters.
    /// </summary>
    static string Line(string character) =>
        Program.Screen().Split('\n').Single(l => l.StartsWith("  " + character + " "));

    static void Swap(float x1, float x2)
    {
        Program.Click(x1, 0);
        Program.Click(x2, 0);
    }

    [Fact]
    public void StatusShowsClampedHappinessRedBelowZeroGreenOtherwise()
    {
        Program.Start("Level1");
        // At the start, Bolt touches only Ada, which it lists as incompatible, and shows -1 in
        // red. Dot lists no one and shows 0 in green.
        Assert.EndsWith("-1 RGBA(1.000, 0.000, 0.000, 1.000), line RGBA(1.000, 0.000, 0.000, 1.000), sprite 1.7", Line("Bolt"));
        Assert.EndsWith(": 0 RGBA(0.000, 1.000, 0.000, 1.000), line RGBA(0.000, 1.000, 0.000, 1.000), sprite 1.7", Line("Dot"));
        // Setting happiness far out of range and waiting one frame checks that the shown value is
        // clamped to 1000.
        GameObject.FindGameObjectsWithTag("Character").Single(c => c.name == "Echo").GetComponent<CharStatus>().happiness = 5000;
        Program.Wait(0.1f);
        Assert.Contains(": 1000 ", Line("Echo"));
    }

    [Fact]
    public void NeighboursCountWhileTheyTouchAndRoomsAreIgnored()
    {
        Program.Start("Level1");
        // Bolt's line also overlaps Ada's room, which is tagged MoveArea: only Ada's line counts.
        string[] names = { "Bolt", "Ada", "Cog", "Dot", "Echo" };
        // Each item is the first word after ": ", which is the status number.
        Assert.Equal(new[] { "-1", "-1", "1", "0", "1" }, names.Select(n => Line(n).Split(": ")[1].Split(' ')[0]));
        // Bolt and Ada swap: Cog parts from Ada (compatible) and meets Bolt (incompatible).
        Swap(-4, -2);
        Program.Wait(0.1f);
        Assert.Equal(new[] { "-1", "-1", "-1", "0", "1" }, names.Select(n => Line(n).Split(": ")[1].Split(' ')[0]));
    }

    [Fact]
    public void FirstClickSelectsSecondSwapsWithinARoomOnly()
    {
        Program.Start("Level1");
        Program.Click(-2, 0);
        // 1.7 × 1.25 = 2.125, so the selected character's sprite is enlarged.
        Assert.EndsWith("sprite 2.125", Line("Ada"));
        // Dot at 6 is far outside Ada's room, so neither moves and the selection ends with Ada's
        // sprite back at 1.7.
        Program.Click(6, 0);
        Assert.StartsWith("  Ada at (-2.00, 0.00, 0.00)", Line("Ada"));
        Assert.StartsWith("  Dot at (6.00, 0.00, 0.00)", Line("Dot"));
        Assert.EndsWith("sprite 1.7", Line("Ada"));
        Swap(0, -2);
        Assert.StartsWith("  Ada at (0.00, 0.00, 0.00)", Line("Ada"));
        Assert.StartsWith("  Cog at (-2.00, 0.00, 0.00)", Line("Cog"));
        Assert.EndsWith("sprite 1.7", Line("Cog"));
    }

    [Fact]
    public void RobotMovesTheSelectedObjectOntoWhatTheClickHits()
    {
        Program.Start("Robot");
        // The click at x 8 hits Echo's collider, and Ada, the preselected object, moves to Echo's
        // position.
        Program.Click(8, 0);
        Assert.StartsWith("  Ada at (8.00, 0.00, 0.00)", Line("Ada"));
    }

    [Fact]
    public void MoodFollowsTheNumberOfHappyCharacters()
    {
        Program.Start("Level1");
        Assert.Contains("background RGBA(1.000, 0.920, 0.016, 1.000), music good 0 neutral 1 bad 0,", Program.Screen());
        Swap(-4, -2);
        Program.Wait(0.1f);
        Assert.Contains("background RGBA(1.000, 0.000, 0.000, 1.000), music good 0 neutral 0 bad 1,", Program.Screen());
        // Swapping Ada and Cog after the first swap should leave no one angry, so the mood turns
        // good.
        Swap(-2, 0);
        Program.Wait(0.2f);
        Assert.Contains("background RGBA(0.000, 1.000, 0.000, 1.000), music good 1 neutral 0 bad 0", Program.Screen());
    }

    [Fact]
    public void CountdownShowsWholeSecondsLeftAndClearsWhenFewerAreAngry()
    {
        Program.Start("Level1");
        Swap(-4, -2);
        Program.Wait(0.1f);
        Assert.Contains("countdown '20'", Program.Screen());
        Program.Wait(5);
        Assert.Contains("countdown '15'", Program.Screen());
        // Swapping Bolt and Ada back restores the starting neighbours, and the countdown text
        // empties.
        Swap(-4, -2);
        Program.Wait(0.1f);
        Assert.Contains("countdown ''", Program.Screen());
    }

    [Fact]
    public void CountdownRunningOutLoadsGameOverWhichReturnsToLevel1After6Seconds()
    {
        Program.Start("Level1");
        Swap(-4, -2);
        // 19.5 s is 195 frames, still inside the 20 s limit. One more second passes it, and
        // GameOver loads at the end of that frame.
        Program.Wait(19.5f);
        Assert.Equal("Level1", Engine.Scene);
        Program.Wait(1);
        Assert.Equal("GameOver", Engine.Scene);
        // GameOver must still be showing after 5.5 s and be gone by 6 s.
        Program.Wait(5.5f);
        Assert.Equal("GameOver", Engine.Scene);
        Program.Wait(0.5f);
        Assert.Equal("Level1", Engine.Scene);
    }

    [Fact]
    public void StageClearShowsTheTextMutesTheTracksAndLoadsTheNextScene8SecondsLater()
    {
        Program.Start("Level1");
        // Swapping Ada and Cog from the start clears the stage. The load of Level2, set by Build,
        // comes between 7.5 and 8.5 s after the check.
        Swap(-2, 0);
        Program.Wait(0.1f);
        Assert.Contains("muted, countdown '', stage clear size 36", Program.Screen());
        Program.Wait(7.5f);
        Assert.Equal("Level1", Engine.Scene);
        Program.Wait(1);
        Assert.Equal("Level2", Engine.Scene);
    }
}
