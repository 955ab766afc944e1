/*
 * Checks the CSV splitter at two levels: a single line becomes its fields with doubled quotes
 * kept, and a whole text becomes a grid indexed column first, row second, with quotes unwrapped
 * and missing cells left null.
 */
using System;
using Xunit;

public class CSVReaderTests
{
    [Theory]
    [InlineData("a,b,c", "a|b|c")]
    [InlineData("\"x, y\",z", "x, y|z")]
    [InlineData("a,,b", "a||b")]
    [InlineData(",a", "|a")]
    [InlineData("\"say \"\"hi\"\"\",b", "say \"\"hi\"\"|b")] // the line keeps doubled quotes; the grid makes them one
    public void SplitCsvLine(string line, string fields)
    {
        Assert.Equal(fields.Split('|'), CSVReader.SplitCsvLine(line));
    }

    [Fact]
    public void SplitCsvGridIsColumnRowWithShortRowsLeftNull()
    {
        string[,] grid = CSVReader.SplitCsvGrid(string.Join(Environment.NewLine,
            "Key,English,Chinese", "\"a,b\",,\"say \"\"hi\"\"\"", "short"));

        Assert.Equal(3, grid.GetLength(0));
        Assert.Equal(4, grid.GetLength(1)); // three lines and the extra null row
        Assert.Equal(new[] { "Key", "English", "Chinese" }, new[] { grid[0, 0], grid[1, 0], grid[2, 0] });
        // The quoted "a,b" keeps its comma, the empty middle field stays an empty string rather
        // than null, and the doubled quotes collapse to one.
        Assert.Equal(new[] { "a,b", "", "say \"hi\"" }, new[] { grid[0, 1], grid[1, 1], grid[2, 1] });
        Assert.Equal(new[] { "short", null, null, null }, new[] { grid[0, 2], grid[1, 2], grid[2, 2], grid[0, 3] });
    }
}
