using System.Collections.Generic;

/// <summary>
/// This class holds the rounds of the light-line animation that TSGame plays after a win. It has
/// no instance members; all use goes through the type name.
/// </summary>
public class TSDrawSettings {
  /// <summary>
  /// Openings of each shape code at rotation 0, in the order Top, Right, Bottom, Left. They match
  /// row 0 of the tables in TSSquare.getOpenings; start and end share one table.
  /// </summary>
  static bool[][] OPENINGS_0 = new bool[][] {
    new bool[]{ false, true, true, true },    // T
    new bool[]{ false, true, false, true },   // straight
    new bool[]{ false, true, true, false },   // L
    new bool[]{ true, true, true, true },     // cross
    new bool[]{ false, false, true, false },  // end
    new bool[]{ false, false, true, false }   // start
  };

  /// <summary>
  /// Row and column steps towards Top, Right, Bottom and Left, the Settings.DIRECTION_* order.
  /// </summary>
  static int[] DIR_ROW = { -1, 0, 1, 0 };
  static int[] DIR_COL = { 0, 1, 0, -1 };

  /// <summary>
  /// Fill codes for straight and cross squares by the world side the light enters: Top 9, Right
  /// 8, Bottom 7, Left 6.
  /// </summary>
  static int[] FILL_STRAIGHT = { 9, 8, 7, 6 };

  /// <summary>
  /// Fill codes for T, L and end squares by the image side the light enters, on the unrotated
  /// image: Top 4, Right 2, Bottom 3, Left 1.
  /// </summary>
  static int[] FILL_IMAGE = { 4, 2, 3, 1 };

  /// <summary>
  /// DRAW_SETTINGS[mode][level] is a list of rounds, and each round a list of {row, col,
  /// fillDirection} entries that fill at the same time. Round 0 is the start square; round k holds
  /// the squares first reached k steps from it through connected openings of the solved layout,
  /// in row-major order.
  /// </summary>
  public static List<List<List<List<int[]>>>> DRAW_SETTINGS;

  static TSDrawSettings() {
    DRAW_SETTINGS = new List<List<List<List<int[]>>>>();

    for (int iMode = 0; iMode < TSLevelSettings.MATRIX_SETTINGS.Count; iMode++) {
      List<List<List<int[]>>> aModeDraw = new List<List<List<int[]>>>();

      for (int iLevel = 0; iLevel < TSLevelSettings.MATRIX_SETTINGS[iMode].Count; iLevel++) {
        aModeDraw.Add(BuildLevel(TSLevelSettings.MATRIX_SETTINGS[iMode][iLevel], TSInitData.num_rows[iMode], TSInitData.num_cols[iMode]));
      }

      DRAW_SETTINGS.Add(aModeDraw);
    }
  }

  /// <summary>
  /// The side of the unrotated image that lies on world side iSide (0 Top, 1 Right, 2 Bottom,
  /// 3 Left): a rotation of k quarter turns moves image side (iSide - k) to iSide.
  /// </summary>
  static int ImageSide(int[] aCell, int iSide) {
    int k = (aCell[1] / 90) % 4;
    return (iSide - k + 4) % 4;
  }

  /// <summary>
  /// Tells whether a cell of the level is open on world side iSide.
  /// </summary>
  static bool IsOpen(int[] aCell, int iSide) {
    return OPENINGS_0[aCell[0]][ImageSide(aCell, iSide)];
  }

  /// <summary>
  /// The fill code of a cell that the light enters through world side iSide. The level's start
  /// square is not entered and gets 4 where it is added; any other start square is filled from the
  /// side it is entered by, like an end square.
  /// </summary>
  static int FillDirection(int[] aCell, int iSide) {
    int iType = aCell[0];

    if (iType == TSLevelSettings.SQUARE_I || iType == TSLevelSettings.SQUARE_CROSS) {
      return FILL_STRAIGHT[iSide];
    }

    return FILL_IMAGE[ImageSide(aCell, iSide)];
  }

  static List<List<int[]>> BuildLevel(List<int[]> aLevel, int iRows, int iCols) {
    List<List<int[]>> aRounds = new List<List<int[]>>();

    // The last start square in row-major order, as TSGame.startCheck takes it.
    int iStart = -1;
    for (int i = 0; i < iRows * iCols; i++) {
      if (aLevel[i][0] == TSLevelSettings.SQUARE_START) {
        iStart = i;
      }
    }

    bool[] aVisited = new bool[iRows * iCols];
    aVisited[iStart] = true;

    // The start square always fills with code 4, towards its opening.
    List<int[]> aRound = new List<int[]>();
    aRound.Add(new int[]{ iStart / iCols, iStart % iCols, 4 });

    while (aRound.Count > 0) {
      aRounds.Add(aRound);
      List<int[]> aNext = new List<int[]>();

      foreach (int[] aFrom in aRound) {
        int[] aFromCell = aLevel[aFrom[0] * iCols + aFrom[1]];

        for (int d = 0; d < 4; d++) {
          int r = aFrom[0] + DIR_ROW[d];
          int c = aFrom[1] + DIR_COL[d];

          if (r < 0 || r >= iRows || c < 0 || c >= iCols) {
            continue;
          }

          int iIndex = r * iCols + c;
          // The neighbour is entered through the side opposite d.
          int iEntry = (d + 2) % 4;

          if (aVisited[iIndex] || !IsOpen(aFromCell, d) || !IsOpen(aLevel[iIndex], iEntry)) {
            continue;
          }

          aVisited[iIndex] = true;
          aNext.Add(new int[]{ r, c, FillDirection(aLevel[iIndex], iEntry) });
        }
      }

      // Row-major order within the round.
      aNext.Sort(delegate(int[] a, int[] b) {
        return (a[0] * iCols + a[1]).CompareTo(b[0] * iCols + b[1]);
      });

      aRound = aNext;
    }

    return aRounds;
  }
}
