/*
 * Each test starts a fresh game through the harness, drives it with taps and frame runs, and
 * compares state before and after. Every test ends by requiring that no errors were logged.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static GameHarness;

/// <summary>The error paths: a locked level, short saved stars, the countdown under a confirm, a hint
/// beside right squares.</summary>
public class ErrorPathTests
{
    [Fact]
    public void ALockedLevelButtonDoesNothing()
    {
        StartGame();
        OpenLevelSelect(0);
        string before = Printed;
        // Click returns a problem text instead of tapping when the button can't be pressed. Here
        // that text must mention "disabled", and the printed screen must stay unchanged.
        string problem = ScreenText.Click("LevelBtn", 1);
        Player.Run(1);
        Assert.Contains("disabled", problem);
        Assert.Equal(before, Printed);
        Assert.False(TSUIController.Instance.gamePanel.activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void SavedStarsShorterThanTheLevelListArePadded()
    {
        // Star lists are shorter than the level counts. The asserts expect each list padded with
        // zeros to 10, 10, 30 and 30. Level 4 of the first mode shows as locked because its saved
        // last level is 3.
        StartGame("{strings:{lights_last_level:'[3,2,1,1]',lights_level_stars:'[[3,2],[1],[],[]]'}}");
        OpenLevelSelect(0);
        Assert.Equal(new[] { "1:***M", "2:**M", "3:", "4:locked" }, LevelCells().Take(4));
        Assert.Equal(new[] { 10, 10, 30, 30 }, TSMain.Instance.s_aLevelStars.Select(s => s.Length));
        Assert.Equal(new[] { 3, 2, 0 }, TSMain.Instance.s_aLevelStars[0].Take(3));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void TheCountdownStopsWhileAConfirmIsOpen()
    {
        StartGame();
        OpenLevel(1, 0);
        Tap("HintBtn");
        string held = TSGame.Instance.timerText.text;
        // Three seconds pass with the hint confirm open and the timer text must not move. After
        // NoBtn, two more seconds must lower it.
        Player.Run(3);
        Assert.Equal(held, TSGame.Instance.timerText.text);
        Tap("NoBtn");
        Player.Run(2);
        Assert.True(int.Parse(TSGame.Instance.timerText.text) < int.Parse(held));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AHintLeavesRightSquaresAlone()
    {
        StartGame("{ints:{HintCount:1}}");
        OpenLevel(1, 0);
        int first = Enumerable.Range(0, Squares.Count).First(i => Angle(Squares[i]) != SolvedAngle(i));
        while (Angle(Squares[first]) != SolvedAngle(first)) TapSquare(first); // right before wrong ones
        int[] right = Enumerable.Range(0, Squares.Count).Where(i => Angle(Squares[i]) == SolvedAngle(i)).ToArray();
        // The angles of every right square are recorded so they can be required unchanged after
        // the hint, while the single saved hint drops to 0.
        int[] angles = right.Select(i => Angle(Squares[i])).ToArray();

        Tap("HintBtn");
        Tap("YesBtn");
        Player.Run(3);
        Assert.Equal(angles, right.Select(i => Angle(Squares[i])));
        Assert.Equal(0, Settings.HINT_COUNT);
        Assert.Empty(Player.Errors);
    }
}
