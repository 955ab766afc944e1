/*
 * Checks every level of every mode's draw rounds against its solved layout. Round 0 must be the
 * start square alone, and all rounds together must cover each square exactly once. Each later
 * square must touch a square of the previous round where both face each other with openings,
 * computed from each cell's type and solved angle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DrawSettingsTests
{
    static readonly int[] StepRow = { -1, 0, 1, 0 }, StepCol = { 0, 1, 0, -1 }; // Top, Right, Bottom, Left

    [Fact]
    public void RoundsSpreadFromStartOverConnectedSquaresOfTheSolvedLayout()
    {
        Player.NewScene();
        TSSquare square = SquareOpeningsTests.NewSquare();
        for (int mode = 0; mode < TSLevelSettings.MATRIX_SETTINGS.Count; mode++)
        {
            int rows = TSInitData.num_rows[mode], cols = TSInitData.num_cols[mode];
            for (int level = 0; level < TSLevelSettings.MATRIX_SETTINGS[mode].Count; level++)
            {
                List<int[]> cells = TSLevelSettings.MATRIX_SETTINGS[mode][level];
                // The solved angle is 360 - rotation, as TSSquare.InitData stores it.
                bool[][] open = cells.Select(c => SquareOpeningsTests.Openings(square, c[0], (360 - c[1]) % 360, out _)).ToArray();
                List<List<int[]>> rounds = TSDrawSettings.DRAW_SETTINGS[mode][level];
                string at = "mode " + mode + " level " + level;

                // FindLastIndex picks the last start-type cell, so with several start cells only
                // the last one is compared. Squares are numbered row * cols + col.
                int start = cells.FindLastIndex(c => c[0] == TSLevelSettings.SQUARE_START);
                Assert.True(rounds[0].Count == 1 && rounds[0][0][0] * cols + rounds[0][0][1] == start, at + ": round 0");
                IEnumerable<int> all = rounds.SelectMany(r => r).Select(e => e[0] * cols + e[1]).OrderBy(i => i);
                Assert.True(all.SequenceEqual(Enumerable.Range(0, rows * cols)), at + ": every square once");

                // Direction d and its opposite (d + 2) % 4 must both be open. For example, a
                // square to the right of its parent (d = 1) needs the parent open on Right and
                // itself open on Left (index 3).
                for (int k = 1; k < rounds.Count; k++)
                    foreach (int[] e in rounds[k])
                        Assert.True(rounds[k - 1].Any(p => Enumerable.Range(0, 4).Any(d =>
                            p[0] + StepRow[d] == e[0] && p[1] + StepCol[d] == e[1]
                            && open[p[0] * cols + p[1]][d] && open[e[0] * cols + e[1]][(d + 2) % 4])),
                            at + ": round " + k + " square " + e[0] + "," + e[1]);
            }
        }
    }
}
