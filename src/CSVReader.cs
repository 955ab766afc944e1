/*
 * Turns CSV text into a 2D string grid indexed [column, row]. SplitCsvGrid parses every line
 * twice, first to find the widest row and then to fill the grid, unescaping doubled quotes.
 */
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// CSV reader.
/// 
/// This class will parse a csv file and return the result
/// 
/// </summary>
public class CSVReader
{
    public static string[,] SplitCsvGrid(string csvText)
    {
        // Splitting on the platform newline means text with other line endings stays as one line.
        string[] lines = Regex.Split(csvText, System.Environment.NewLine);

        int maxCol = 0;
        for (int i = 0; i < lines.Length; ++ i)
        {
            string[] row = SplitCsvLine(lines[i]);
            maxCol = UnityEngine.Mathf.Max(maxCol, row.Length);
        }
        // Sized one row beyond the line count; cells past the end of shorter rows stay null.
        string[,] outputGrid = new string[maxCol, lines.Length + 1];
        for (int y = 0; y < lines.Length; y++)
        {
            string[] row = SplitCsvLine(lines[y]);
            for (int x = 0; x < row.Length; x++)
            {
                outputGrid[x, y] = row[x];

                // Replace escaped double quotes ("") with a single quote (").
                outputGrid[x, y] = outputGrid[x, y].Replace("\"\"", "\"");
            }
        }

        return outputGrid;
    }
    public static string[] SplitCsvLine(string line)
    {
        // ExplicitCapture makes the named group x number 1. Each match is one field: empty before
        // a comma, quoted, or unquoted. Example: a,"b,c" yields a and b,c.
        return (from System.Text.RegularExpressions.Match m in Regex.Matches(line,
        @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
        RegexOptions.ExplicitCapture)
    select m.Groups[1].Value).ToArray();
    }
}
