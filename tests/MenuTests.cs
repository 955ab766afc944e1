/*
 * Drives the menus from a fresh start. The tests cover saved prefs restored on launch, the mode
 * menu's progress counts, the level select's stars, locks and scroll, the theme switch behind a
 * store question, mute, language and quitting. Each test reads the printed screen, the saved prefs
 * file or the log of sounds and opened links, and ends with no errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

/// <summary>Jobs 1-3 and 11-13, 16: the start, the menus, theme, sound, language, escape.</summary>
public class MenuTests
{
    /// <summary>
    /// Builds "0,0,...,0" with n zeros to fill saved star lists up to a mode's level count; n = 3
    /// gives "0,0,0".
    /// </summary>
    static string Zeros(int n) => string.Join(",", Enumerable.Repeat("0", n));

    /// <summary>
    /// Sprites of every object tagged BlackTheme. The theme tests require their names to end in
    /// "_black" exactly when the dark theme is on.
    /// </summary>
    static Sprite[] ThemedSprites() =>
        GameObject.FindGameObjectsWithTag("BlackTheme").Select(g => g.GetComponent<Image>().sprite).ToArray();

    [Fact]
    public void Job01_StartLoadsSavedStateAndBringsInTheMainMenu()
    {
        // Arrays are saved as JSON text, one entry per mode. ThemeType 1 must show the sun button
        // and black sprites, and IsMute 1 must give main volume 0 and audio_icon_1.
        StartGame("{ints:{HintCount:5,ThemeType:1,IsGoToStore:1,IsMute:1,lights_total_score:42},"
            + "strings:{lights_best_score:'[7,0,0,0]',lights_last_level:'[3,1,1,1]'}}");
        Player.Run(1);

        Assert.Equal(5, Settings.HINT_COUNT);
        Assert.Equal(1, Settings.THEME_TYPE);
        Assert.Equal(42, TSMain.Instance.s_iTotalScore);
        Assert.Equal(new[] { 7, 0, 0, 0 }, TSMain.Instance.s_aBestScore);
        Assert.Equal(new[] { 3, 1, 1, 1 }, TSMain.Instance.s_aLastLevel);
        Assert.All(ThemedSprites(), s => Assert.EndsWith("_black", s.name));
        Assert.Equal(0, TSMain.Instance.mainAudioSource.volume);
        string screen = Printed;
        Assert.StartsWith("MainPanel", screen);
        Assert.Contains("PlayText: PLAY", screen);
        Assert.Contains("[ThemeBtn] but_sun", screen);
        Assert.Contains("[SoundBtn] audio_icon_1", screen);
        Assert.Contains("sign-in refused", Log);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Job02_ModeMenuShowsDoneOverTotalAndGoesBack()
    {
        // A stored last level n shows n - 1 levels done: [3,1,5,1] prints 2/10, 0/10, 4/30 and
        // 0/30.
        StartGame("{strings:{lights_last_level:'[3,1,5,1]'}}");
        Tap("PlayBtn");
        Player.Run(1);
        string screen = Printed;
        Assert.Contains("EasyText: 2/10", screen);
        Assert.Contains("MediumText: 0/10", screen);
        Assert.Contains("HardText: 4/30", screen);
        Assert.Contains("ExtremeText: 0/30", screen);

        Tap("BackBtn");
        Player.Run(1);
        Assert.StartsWith("MainPanel", Printed);
        Assert.Contains("[PlayBtn]", Printed);
        Assert.False(TSUIController.Instance.menuModePanel.activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Job03_LevelSelectShowsStarsMedalsLockedLevelsScoresAndGoesBack()
    {
        // Hard mode (index 2) has last level 25 and stars 3, 2, 1 for its first three levels,
        // padded with zeros to thirty. The other modes are zero-filled to their own counts.
        StartGame("{ints:{lights_total_score:42},strings:{lights_best_score:'[0,0,7,0]',lights_last_level:'[1,1,25,1]',"
            + "lights_level_stars:'[[" + Zeros(10) + "],[" + Zeros(10) + "],[3,2,1," + Zeros(27) + "],[" + Zeros(30) + "]]'}}");
        OpenLevelSelect(2);

        var cells = LevelCells();
        Assert.Equal(30, cells.Count);
        Assert.Equal(new[] { "1:***M", "2:**M", "3:*M", "4:M" }, cells.Take(4));
        // Levels below the last show a medal even with no stars. Level 25 is open but shows
        // nothing, and every level after it is locked.
        Assert.Equal(new[] { "24:M", "25:", "26:locked" }, cells.Skip(23).Take(3));
        Assert.All(cells.Skip(25), c => Assert.EndsWith("locked", c));
        Transform grid = TSLevelSelect.Instance.grid.transform;
        // Child 24 is level 25: the open level keeps but_level_0, while child 25, the first locked
        // one, uses but_level_1.
        Assert.Equal("but_level_0", grid.GetChild(24).GetComponent<Image>().sprite.name);
        Assert.Equal("but_level_1", grid.GetChild(25).GetComponent<Image>().sprite.name); // greyed
        Assert.Contains("CurrLevelBestText: HARD BEST SCORE:  7", Printed);
        Assert.Contains("TotalBestText: TOTAL SCORE: 42", Printed);
        float gridY = grid.localPosition.y;

        Tap("BackBtn");
        Player.Run(1);
        Assert.StartsWith("MenuModePanel", Printed);
        Assert.Contains("HardText: 24/30", Printed);
        Assert.Empty(Player.Errors);
        // Last level 25 is in row 6 of four buttons: the grid scrolls to 300 + (6 - 3) * 145.
        Assert.Equal(735, gridY);
    }

    [Fact]
    public void Job11_ThemeAsksFirstThenSwitchesForGood()
    {
        StartGame("{strings:{lights_last_level:'[10,1,1,1]'}}");
        // Winning easy level 10 and pressing Next raises the rating question. The theme tap below
        // still asks, so that earlier No did not count as a visit to the store.
        OpenLevel(0, 9);
        SolveAndWin();
        Tap("NextBtn"); // the easy mode's end asks "LikeUS" first
        Tap("NoBtn");
        Tap("BackBtn");
        Player.Run(1);
        Tap("BackBtn");
        Player.Run(1);
        Tap("ThemeBtn");
        Assert.True(UITSConfirmPanel.Instance.gotoStorePanel.activeInHierarchy);
        Assert.Contains("GSText: " + LocalizationService.Instance.GetTextByKey("GoToStore"), Printed);
        Tap("NoBtn");
        Assert.False(TSUIController.Instance.confirmPanel.activeSelf);
        Assert.Equal(0, Settings.THEME_TYPE);
        Assert.Contains("[ThemeBtn] but_moon", Printed);
        Assert.DoesNotContain("OpenURL", Log);

        // Yes opens the store link, saves ThemeType 1 and IsGoToStore 1, and switches every tagged
        // sprite to its black version. From then on the theme button toggles without asking.
        Tap("ThemeBtn");
        Tap("YesBtn");
        Assert.Contains("OpenURL: market://details?id=PACKAGE_NAME_PLACEHOLDER", Log);
        Assert.Equal(1, SavedInt("ThemeType"));
        Assert.Equal(1, SavedInt("IsGoToStore"));
        Assert.Contains("[ThemeBtn] but_sun", Printed);
        Assert.NotEmpty(ThemedSprites());
        Assert.All(ThemedSprites(), s => Assert.EndsWith("_black", s.name));

        Tap("ThemeBtn"); // no question any more
        Assert.False(TSUIController.Instance.confirmPanel.activeSelf);
        Assert.Equal(0, SavedInt("ThemeType"));
        Assert.Contains("[ThemeBtn] but_moon", Printed);
        Assert.All(ThemedSprites(), s => Assert.DoesNotContain("_black", s.name));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Job12_SoundMutesAndUnmutes()
    {
        StartGame();
        Tap("SoundBtn");
        Assert.Equal(1, SavedInt("IsMute"));
        Assert.Contains("[SoundBtn] audio_icon_1", Printed);
        Assert.True(TSSoundController.Instance.audioSource.mute);

        Tap("SoundBtn");
        Assert.Equal(0, SavedInt("IsMute"));
        Assert.Contains("[SoundBtn] audio_icon_0", Printed);
        Assert.False(TSSoundController.Instance.audioSource.mute);
        // After unmuting, the last sound logged must be the button click.
        Assert.EndsWith("Sound: click", Log.Split('\n').Last(l => l.StartsWith("Sound:")).Trim());

        Tap("SoundBtn");
        OpenLevel(0, 0);
        // Mute carries into a game, whose own sound button shows audio_icon1_1.
        Assert.Equal("audio_icon1_1", TSGame.Instance.soundToggleBtn.GetComponent<Image>().sprite.name);
        // The saved prefs are fed back as the start file. StartGame deletes the log, so any Sound
        // line would have to come from this run.
        StartGame(Saved.ToString()); // started again, still muted
        Tap("PlayBtn");
        Assert.DoesNotContain("Sound:", Log);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Job13_LanguageChooserRelocalizesTexts()
    {
        StartGame();
        try
        {
            Tap("LanguageBtn");
            // The chooser is shown and hidden by scaling: its x scale is above zero when open and
            // 0 when closed.
            Assert.True(TSMain.Instance.langChoiceView.transform.localScale.x > 0);
            Tap("ChineseBtn");
            Assert.Contains("PlayText: 开始", Printed);
            Assert.Equal(0, TSMain.Instance.langChoiceView.transform.localScale.x);
            Tap("PlayBtn");
            Assert.Contains("SelectText: 选择模式", Printed);
        }
        finally
        {
            // The language is reset in finally, even when an assertion fails, because the service
            // instance outlives the test and later tests expect English texts.
            LocalizationService.Instance.Localization = "English";
        }
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Job16_EscapeQuits()
    {
        StartGame();
        // Escape must end in a quit request recorded by the player, not in a panel change.
        Player.PressKey(KeyCode.Escape);
        Player.Run(1);
        Assert.True(Player.QuitRequested);
        Assert.Empty(Player.Errors);
    }
}
