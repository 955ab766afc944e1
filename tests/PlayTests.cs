/*
 * Plays single levels: the scrambled opening board, quarter turns and the lit path, winning with
 * saved scores and stars, running out of time, hints and leaving. ExpectedLit recomputes the lit
 * squares on its own by a breadth-first spread from the start square. This lets the game's lit
 * flags and lamp animators be compared with it after each tap. Timer reads the countdown text as
 * an integer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameHarness;

/// <summary>Jobs 4-8 and 10: playing a level, turning squares, winning, losing, hints, leaving.</summary>
public class PlayTests
{
    /// <summary>
    /// Square types of a level in cell order, compared with the types of the board the game built.
    /// </summary>
    static int[] Types(int mode, int level) => TSLevelSettings.MATRIX_SETTINGS[mode][level].Select(c => c[0]).ToArray();

    /// <summary>
    /// Counts squares whose angle differs from the solved angle. Straight or cross squares solved
    /// at another angle still count as wrong here.
    /// </summary>
    static int Wrong() => Enumerable.Range(0, Squares.Count).Count(i => Angle(Squares[i]) != SolvedAngle(i));

    static int Timer() => int.Parse(TSGame.Instance.timerText.text);

    /// <summary>The squares the battery's light reaches: two neighbours connect when both are open
    /// towards each other.</summary>
    static bool[] ExpectedLit(int cols)
    {
        // Steps follow the same direction order as the openings array, so (d + 2) % 4 is always
        // the opposite side.
        int[] dr = { -1, 0, 1, 0 }, dc = { 0, 1, 0, -1 };
        List<TSSquare> sq = Squares;
        var lit = new bool[sq.Count];
        var todo = new Queue<int>();
        // The last start square in grid order is the source of the light, matching the
        // draw-settings check.
        int start = sq.FindLastIndex(s => s.isStartSquare());
        lit[start] = true;
        todo.Enqueue(start);
        while (todo.Count > 0)
        {
            int i = todo.Dequeue();
            bool[] open = sq[i].getOpenings(out _);
            for (int d = 0; d < 4; d++)
            {
                // Square i sits at row i / cols and column i % cols. With cols 5, i 7 and d = 1,
                // that gives row 1, column 3, j = 8. Rows past the end are caught by j >=
                // sq.Count, and the column bounds stop a step from wrapping into the next row.
                int r = i / cols + dr[d], c = i % cols + dc[d], j = r * cols + c;
                // A neighbour joins only once and only when it is open back towards square i.
                if (!open[d] || r < 0 || c < 0 || c >= cols || j >= sq.Count || lit[j] || !sq[j].getOpenings(out _)[(d + 2) % 4]) continue;
                lit[j] = true;
                todo.Enqueue(j);
            }
        }
        return lit;
    }

    [Fact]
    public void Job04_PlayingALevelShowsTheScrambledBoardHelpCountdownAndTexts()
    {
        StartGame("{ints:{HintCount:2}}");
        OpenLevelSelect(0);
        Tap("LevelBtn", 0);
        TSGame game = TSGame.Instance;

        Assert.True(game.squareGrid33.gameObject.activeSelf);
        Assert.False(game.squareGrid55.gameObject.activeSelf || game.squareGrid57.gameObject.activeSelf || game.squareGrid68.gameObject.activeSelf);
        Assert.Equal(Types(0, 0), Squares.Select(s => s.GetIType()));
        Assert.Equal(9, game.squareGrid33.transform.childCount);
        // All nine squares of the 3x3 board start away from their solved angle.
        Assert.Equal(9, Wrong()); // no square starts at its solved angle
        Assert.Contains("HelpText:", Printed);
        string held = game.timerText.text;
        Player.Run(3);
        Assert.Equal(held, game.timerText.text); // no countdown while the help is open

        Tap("CloseBtn");
        Player.Run(3);
        Assert.False(TSUIController.Instance.helpPanel.activeSelf);
        // After the help closes, three seconds leave the timer between 94 and 97, a window that
        // allows for frame timing.
        Assert.InRange(Timer(), 94, 97);
        Assert.Matches(@"^\d+ PTS$", game.pointsText.text);
        Assert.Equal("HINT:2", game.hintText.text);
        Assert.Empty(Player.Errors);
        Assert.Equal("LEVEL 1", game.levelText.text);
    }

    [Fact]
    public void Job05_TurningASquareTurnsItAQuarterAndUpdatesTheLitPathAndLamps()
    {
        StartGame();
        OpenLevel(1, 0);
        int cols = TSInitData.num_cols[1];
        int start = Squares.FindLastIndex(s => s.isStartSquare());
        SolveSquare(start);
        bool[] startOpen = Squares[start].getOpenings(out _);
        // The first open side of the solved start square picks the neighbour. The offsets -cols,
        // +1, +cols and -1 follow the Top, Right, Bottom, Left order.
        int next = start + new[] { -cols, 1, cols, -1 }[Array.IndexOf(startOpen, true)];
        var litStates = new HashSet<bool>();

        for (int turn = 0; turn < 4; turn++)
        {
            int before = Angle(Squares[next]);
            TapSquare(next);
            // A tap turns the square -90 degrees, so 90 becomes (90 + 270) % 360 = 0.
            Assert.Equal((before + 270) % 360, Angle(Squares[next]));
            bool[] lit = ExpectedLit(cols);
            for (int i = 0; i < Squares.Count; i++)
            {
                // Every square's lit flag must match the recomputed path. Lamps (type 4) must also
                // have animator status 1 exactly when lit.
                Assert.Equal(lit[i], Squares[i].isTurnedOn());
                if (Squares[i].GetIType() == 4)
                    Assert.Equal(lit[i], Squares[i].ledSquare.GetComponent<Animator>().GetInteger("status") == 1);
            }
            litStates.Add(lit[next]);
        }
        Assert.Equal(2, litStates.Count); // the light reached it at some turns, not at others
        Assert.Contains("Sound: rotation", Log);
        // Solving square after square until a lamp lights: that tap plays the lamp's sound.
        for (int i = 0; i < Squares.Count && !Squares.Any(s => s.GetIType() == 4 && s.isTurnedOn()); i++) SolveSquare(i);
        Assert.Contains("Sound: lighton", Log);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Job06_WinSavesProgressShowsThePanelThenNextLevelAndHome()
    {
        // Last level 9 opens easy level 9 (index 8). Winning it must raise the saved last level to
        // 10 and record its stars.
        StartGame("{strings:{lights_last_level:'[9,1,1,1]'}}");
        OpenLevel(0, 8);
        SolveAndWin();

        Assert.Contains("WinText: LEVEL COMPLETE", Printed);
        Assert.Contains("Sound: drawline", Log);
        Assert.Contains("Sound: gamewin", Log);
        int score = SavedInt("lights_total_score");
        Assert.True(score > 0);
        Assert.Equal(score, (int)SavedArray("lights_best_score")[0]);
        Assert.Equal(new[] { 10, 1, 1, 1 }, SavedArray("lights_last_level").Select(t => (int)t));
        int stars = (int)SavedArray("lights_level_stars")[0][8];
        Assert.InRange(stars, 1, 3);
        TSWin win = TSWin.Instance;
        // Star scales are captured now and checked at the end: star k must be at scale 1 when k <
        // stars, else 0.
        float[] starScales = { win.star1.transform.localScale.x, win.star2.transform.localScale.x, win.star3.transform.localScale.x };
        Assert.Contains("score 9 for", Log); // levels done reported on the panel's first show

        Tap("NextBtn");
        Assert.False(TSUIController.Instance.winPanel.activeSelf);
        // Next goes straight into the following level, index 9, and builds its board from the
        // level data.
        Assert.Equal(9, Settings.LAST_LEVEL);
        Assert.Equal(Types(0, 9), Squares.Select(s => s.GetIType()));
        SolveAndWin();
        Assert.True(SavedInt("lights_total_score") > score);
        // Exactly one log line may contain "not reported" after the second win.
        Assert.Single(Log.Split('\n'), l => l.Contains("not reported"));

        Tap("HomeBtn");
        Player.Run(1);
        Assert.StartsWith("MainPanel", Printed);
        Assert.Contains("[PlayBtn]", Printed);
        Assert.Empty(Player.Errors);
        Assert.Equal(Enumerable.Range(0, 3).Select(i => i < stars ? 1f : 0f), starScales);
    }

    [Fact]
    public void Job06_WinningAModesLastLevelAsksForARating()
    {
        // Easy last level 10 and extreme last level 30 open both modes' final levels. Finishing
        // easy asks LikeUS, and finishing extreme asks WantMore.
        StartGame("{strings:{lights_last_level:'[10,1,1,30]'}}");
        OpenLevel(0, 9);
        SolveAndWin();
        Tap("NextBtn");
        Assert.True(TSUIController.Instance.levelSelectPanel.activeSelf);
        Assert.Contains("GSText: " + LocalizationService.Instance.GetTextByKey("LikeUS"), Printed);
        Tap("NoBtn");
        Assert.False(TSUIController.Instance.confirmPanel.activeSelf);

        Tap("BackBtn");
        Player.Run(1);
        Tap("ExtremeBtn");
        Transform grid = TSLevelSelect.Instance.grid.transform;
        RunUntil(() => grid.childCount == 30 && Shown(grid.GetChild(29).gameObject));
        Tap("LevelBtn", 29);
        SolveAndWin();
        Tap("NextBtn");
        Assert.Contains("GSText: " + LocalizationService.Instance.GetTextByKey("WantMore"), Printed);
        Tap("YesBtn");
        Assert.Contains("OpenURL: market://", Log);
        // Yes on WantMore opens the store, but ThemeType must stay 0.
        Assert.Equal(0, SavedInt("ThemeType")); // a rating from this question doesn't switch the theme
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Job07_TimeRunsOutThenMoreTimeDeclinedOrWatchedRestartAndHome()
    {
        StartGame();
        OpenLevel(0, 0);
        GameObject end = TSUIController.Instance.endPanel;
        // Up to 110 seconds of frames are allowed for the countdown to run out.
        RunUntil(() => end.activeSelf, 110);
        Player.Run(1);
        Assert.Contains("EndText: TIME'S UP", Printed);
        Assert.Contains("Sound: gameover", Log);

        Tap("MoreTimeBtn");
        Assert.True(UITSConfirmPanel.Instance.getTimeGamePanel.activeInHierarchy);
        Tap("NoBtn");
        Assert.True(end.activeSelf);
        Assert.False(TSUIController.Instance.confirmPanel.activeSelf);

        Tap("MoreTimeBtn");
        // Watching the video closes the lose panel and puts the timer back between 90 and 100.
        Tap("YesBtn");
        Assert.Contains("rewarded video shown", Log);
        Assert.False(end.activeSelf);
        Player.Run(2);
        Assert.InRange(Timer(), 90, 100);

        RunUntil(() => end.activeSelf, 110);
        Player.Run(1);
        Tap("RestartBtn"); // the lose panel's: the game's own is under it
        Assert.False(end.activeSelf);
        Player.Run(2);
        Assert.InRange(Timer(), 90, 100);

        RunUntil(() => end.activeSelf, 110);
        Player.Run(1);
        // Home from the lose panel returns to the main menu and hides the lose panel.
        Tap("HomeBtn");
        Player.Run(1);
        Assert.StartsWith("MainPanel", Printed);
        Assert.False(end.activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Job08_AHintTurnsWrongSquaresRightOrIsEarnedByAVideo()
    {
        StartGame("{ints:{HintCount:1}}");
        OpenLevel(1, 0);
        int wrong = Wrong();
        Tap("HintBtn");
        Assert.True(UITSConfirmPanel.Instance.useHintPanel.activeInHierarchy);
        Tap("YesBtn");
        Player.Run(3);
        // One hint fixes at most three wrong squares: with 7 wrong, 4 remain; with 2 wrong, none
        // remain.
        Assert.Equal(wrong - Math.Min(3, wrong), Wrong());
        Assert.Equal(0, SavedInt("HintCount"));
        Assert.Equal("HINT", TSGame.Instance.hintText.text);

        // With no hints left, the button offers a video instead. Accepting it adds one hint to
        // both the saved prefs and the settings.
        Tap("HintBtn");
        Assert.True(UITSConfirmPanel.Instance.getHintPanel.activeInHierarchy);
        Tap("YesBtn");
        Assert.Contains("rewarded video shown", Log);
        Assert.Equal(1, SavedInt("HintCount"));
        Assert.Equal(1, Settings.HINT_COUNT);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Job10_LeavingAGameAsksFirst()
    {
        StartGame();
        OpenLevel(1, 0);
        Tap("BackBtn");
        Assert.True(UITSConfirmPanel.Instance.exitGamePanel.activeInHierarchy);
        Tap("NoBtn");
        // No only closes the confirm and keeps the game panel on screen. Yes, below, returns to
        // the main menu.
        Assert.False(TSUIController.Instance.confirmPanel.activeSelf);
        Assert.StartsWith("GamePanel", Printed);

        Tap("BackBtn");
        Tap("YesBtn");
        Player.Run(1);
        Assert.StartsWith("MainPanel", Printed);
        Assert.Contains("[PlayBtn]", Printed);
        Assert.False(TSUIController.Instance.gamePanel.activeSelf);
        Assert.Empty(Player.Errors);
    }
}
