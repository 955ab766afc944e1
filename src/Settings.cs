/*
 * Holds global game settings as static fields. These cover canvas layout, frame timing, fonts,
 * state and mode ids, board and direction codes, and confirm-dialog types. The four-entry arrays
 * line up with MODE_EASY through MODE_EXTREME. GetTimeLikeJS returns the current time in
 * milliseconds since the Unix epoch.
 */
using UnityEngine;
using System;

public class Settings  {


    /// <summary>
    /// These are not const, so fields like these can be reassigned at runtime; both start at 0.
    /// </summary>
    public static int LAST_MODE = 0;
    public static int LAST_LEVEL = 0;

    public static int CANVAS_WIDTH = 768;
    public static int CANVAS_HEIGHT = 1400;

    /// <summary>
    /// Static initializers run in textual order, so these use the widths above: 768 / 2 = 384 and
    /// 1400 / 2 = 700.
    /// </summary>
    public static int CANVAS_WIDTH_HALF = (CANVAS_WIDTH / 2);
    public static int CANVAS_HEIGHT_HALF = (CANVAS_HEIGHT / 2);

    public static int EDGEBOARD_X = 0;
    public static int EDGEBOARD_Y = 200;

    public static int FPS = 30;
    /// <summary>
    /// Integer division makes this 1000 / 30 = 33, not 33.3.
    /// </summary>
    public static int FPS_TIME = (1000 / FPS);

    public static bool DISABLE_SOUND_MOBILE = false;

    public static string PRIMARY_FONT = "comfortaa";
    public static string PRIMARY_FONT_COLOUR = "#ffffff";
    public static string SECONDARY_FONT_COLOUR = "#000000";

    public static int STATE_LOADING = 0;
    public static int STATE_MENU = 1;
    public static int STATE_MENU_MODE = 2;
    public static int STATE_LEVEL_SELECT = 3;
    public static int STATE_HELP = 1;
    public static int STATE_GAME = 4;

    /// <summary>
    /// These are const, so they can serve as switch labels. Values 0 to 3 index the per-mode
    /// arrays; for example, MODE_HARD (2) picks "HARD", 6 columns and 7 rows.
    /// </summary>
    public const int MODE_EASY = 0;
    public const int MODE_MEDIUM = 1;
    public const int MODE_HARD = 2;
    public const int MODE_EXTREME = 3;


    public static int ON_MOUSE_DOWN = 0;
    public static int ON_MOUSE_UP = 1;
    public static int ON_MOUSE_OVER = 2;
    public static int ON_MOUSE_OUT = 3;

    public static string[] TEXT_DIFFICULTY = {
	"EASY",
	"MEDIUM",
	"HARD",
	"EXTREME"
};

    public static int[] NUM_COLS = {
	4,
	5,
	6,
	7
};

    public static int[] NUM_ROWS = {
	5,
	6,
	7,
	9
};
    public static int TIMER_REMINDER = 10;


    /**

Shorten Level types
*/
    public const int SQUARE_T = 0;
    public const int SQUARE_I = 1;
    public const int SQUARE_L = 2;
    public const int SQUARE_CROSS = 3;
    public const int SQUARE_END = 4;
    public const int SQUARE_START = 5;
    /// <summary>
    /// Has no initializer, so it is 0 until assigned.
    /// </summary>
    public static int NUM_LEVELS;

	public static int SQUARE_SIZE = 132;

    //direction
    public static int DIRECTION_TOP = 0;
    public static int DIRECTION_RIGHT = 1;
    public static int DIRECTION_BOTTOM = 2;
    public static int DIRECTION_LEFT = 3;

    //Game Time

   public static float[] MATRIX_SCALE = {
	1,
	0.8f,
	0.6f,
	0.5f
};

   /// <summary>
   /// Per-mode values in MODE_ order, so EXTREME (3) scores 8 times as much as EASY.
   /// </summary>
   public static int[] SCORE_MULTIPLIER = {
	1,
	2,
	4,
	8
};
   public static int[] TIME = {
	100,
	100,
	150,
	200
};
   public static int[]GAME_TIME = {
	100,
	100,
	150,
	200
};

   public static int NUM_ROWS_PAGE_LEVEL = 3;
   public static int NUM_COLS_PAGE_LEVEL = 4;
   public static int HINT_COUNT = 0;
   public static int THEME_TYPE = 0;
    //full screen
   public static bool ENABLE_FULLSCREEN = true;
   public static bool ENABLE_CHECK_ORIENTATION = false;

   //Index WindowStatus
   public const int CONFIRM_TYPE_GETTIME = 2;
   public const int CONFIRM_TYPE_GETHINT = 3;
   public const int CONFIRM_TYPE_EXITGAME = 4;
   public const int CONFIRM_TYPE_USEHINT = 5;
   public const int CONFIRM_TYPE_GOTOSTORE = 6;
   public const int CONFIRM_TYPE_FOLLOWFB = 7;
    public const int CONFIRM_TYPE_BUYHINTIAP = 8;
   

   /// <summary>
   /// Counts milliseconds since 1970-01-01 UTC, the same value as JavaScript's Date.now().
   /// </summary>
   public static long GetTimeLikeJS(){
       // The number of DateTime ticks at 1970-01-01 UTC.
       long unixEpochStartTicks = 621355968000000000;
       DateTime time = System.DateTime.UtcNow;
       // A tick is 100 ns, so dividing by 10000 gives milliseconds. For example, one second after
       // the epoch is 10,000,000 ticks, which gives 1000.
       long jsTicks = (time.Ticks - unixEpochStartTicks) / 10000;
       return jsTicks;
   }
}
