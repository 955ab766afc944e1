using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>Plays the game as the example does: a new scene on fresh PlayerPrefs and log files, taps
/// followed by a second of frames, waits; then the screen, the saved prefs and the log are read.</summary>
static class GameHarness
{
    // Per process: other checkouts may run the same tests at the same time.
    static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".json");
    static readonly string LogFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".log");
    public static readonly string[] ModeBtns = { "EasyBtn", "MediumBtn", "HardBtn", "ExtremeBtn" };

    static GameHarness()
    {
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { File.Delete(PrefsFile); File.Delete(LogFile); };
    }

    /// <summary>Starts the game; prefs, when given, is the saved PlayerPrefs file:
    /// {"ints":{...},"strings":{...}}.</summary>
    public static void StartGame(string prefs = null, bool amazon = false)
    {
        File.Delete(PrefsFile);
        File.Delete(LogFile);
        if (prefs != null) File.WriteAllText(PrefsFile, prefs);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_FILE", PrefsFile);
        Environment.SetEnvironmentVariable("UNITY_LOG_FILE", LogFile);
        UnityEngine.Random.InitState(7);
        Player.NewScene();
        SceneBuilder.Build(amazon);
        Player.Run(1);
    }

    public static void Tap(string name, int n = 0)
    {
        Assert.Null(ScreenText.Click(name, n));
        Player.Run(1);
    }

    /// <summary>Runs frames until the condition holds (at most the given seconds).</summary>
    public static void RunUntil(Func<bool> done, float seconds = 20)
    {
        for (int i = 0; i < seconds * 30 && !done(); i++) Player.Frame();
        Assert.True(done(), "timed out");
    }

    public static string Printed => ScreenText.Print();
    public static string Log => File.Exists(LogFile) ? File.ReadAllText(LogFile) : "";
    public static JObject Saved => JObject.Parse(File.Exists(PrefsFile) ? File.ReadAllText(PrefsFile) : "{ints:{},strings:{}}");
    public static int SavedInt(string key) => (int?)Saved["ints"][key] ?? 0;
    public static JArray SavedArray(string key) => JArray.Parse((string)Saved["strings"][key]);
    public static List<TSSquare> Squares => TSMatrix.Instance.getSquares();
    public static bool Shown(GameObject go) => ScreenText.Visible(go);
    public static Transform Named(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.name == name);

    /// <summary>The level buttons as printed: "3:**M" (number, stars, medal) or "4:locked".</summary>
    public static List<string> LevelCells() =>
        Regex.Matches(Printed, @"\b\d+:(locked|\**M?)").Select(m => m.Value).ToList();

    /// <summary>From the main menu, the level (0-based) of the mode; the help of the first level closed.</summary>
    public static void OpenLevel(int mode, int level)
    {
        OpenLevelSelect(mode);
        Tap("LevelBtn", level);
        if (TSUIController.Instance.helpPanel.activeSelf) Tap("CloseBtn");
    }

    /// <summary>From the main menu, the mode's level select with every button scaled in.</summary>
    public static void OpenLevelSelect(int mode)
    {
        Tap("PlayBtn");
        Tap(ModeBtns[mode]);
        Transform grid = TSLevelSelect.Instance.grid.transform;
        RunUntil(() => grid.childCount == TSLevelSettings.MATRIX_SETTINGS[mode].Count
            && grid.Cast<Transform>().All(b => Shown(b.gameObject)));
    }

    /// <summary>The angle a square is solved at: (360 - the level's rotation) % 360.</summary>
    public static int SolvedAngle(int i) =>
        (360 - TSLevelSettings.MATRIX_SETTINGS[Settings.LAST_MODE][Settings.LAST_LEVEL][i][1]) % 360;

    public static int Angle(TSSquare s) => (int)s.rotateSquare.transform.localEulerAngles.z;

    /// <summary>Taps (each one -90 degrees) that bring square i to a solved angle; straight squares
    /// are solved at two opposite angles, crosses at any.</summary>
    public static int TapsToSolve(int i)
    {
        TSSquare s = Squares[i];
        for (int k = 0; k < 4; k++)
        {
            int a = ((Angle(s) - 90 * k) % 360 + 360) % 360;
            if (s.GetIType() == 3 || a == SolvedAngle(i) || s.GetIType() == 1 && a == (SolvedAngle(i) + 180) % 360) return k;
        }
        return 0;
    }

    public static void TapSquare(int i)
    {
        Assert.Null(ScreenText.Click("Square", i));
        Player.Run(0.5f);
    }

    /// <summary>Taps square i to its solved angle.</summary>
    public static void SolveSquare(int i)
    {
        for (int k = TapsToSolve(i); k > 0; k--) TapSquare(i);
    }

    /// <summary>Taps every square to its solved angle, then waits for the win panel.</summary>
    public static void SolveAndWin()
    {
        for (int i = 0; i < Squares.Count; i++) SolveSquare(i);
        RunUntil(() => TSUIController.Instance.winPanel.activeSelf);
        Player.Run(1);
    }
}
