/// <summary>
/// Four-entry per-mode tables for grid columns, rows, time and score multiplier, plus two display
/// flags.
/// </summary>
public class TSInitData
{
	//important
	public static int[] num_cols = {3, 5, 5, 6};
	public static int[] num_rows = {3, 5, 7, 8};
	public static int[] time = {9000, 9000, 12000, 24000};
	public static int[] score_multiplier = {1,2,3,5};
	public static bool fullscreen = true;
	public static bool check_orientation = true;
}
