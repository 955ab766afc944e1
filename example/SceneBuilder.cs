// The scene file's stand-in: builds in code the scene that Unity would load, every GameObject the game's
// public fields name, with those fields, tags, sprites and persistent OnClick entries set, then activates it.
using System.Collections.Generic;
using SunCubeStudio.Localization;
using UnityEngine;
using UnityEngine.UI;

public static class SceneBuilder
{
    /// <summary>The full-screen opaque panels: the last active one hides the panels before it.</summary>
    public static readonly List<GameObject> Screens = new List<GameObject>();

    /// <summary>
    /// Root objects (no parent) start inactive, so their components stay dormant until Build
    /// activates them at its end; children stay active unless active is false, and then follow
    /// their parent's activity.
    /// </summary>
    static GameObject Go(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        else go.SetActive(false);
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A null sprite name leaves the Image without a sprite, which ScreenText prints as no sprite
    /// name after the button.
    /// </summary>
    static Image Img(string name, GameObject parent, string sprite = null, bool active = true)
    {
        Image image = Go(name, parent, active).AddComponent<Image>();
        if (sprite != null) image.sprite = Resources.Load<Sprite>(sprite);
        return image;
    }

    /// <summary>
    /// When a key is given, a UILocalization with that Key sits beside the Text; the text passed in
    /// is what shows before any localization runs.
    /// </summary>
    static Text Txt(string name, GameObject parent, string text, string key = null)
    {
        Text label = Go(name, parent).AddComponent<Text>();
        label.text = text;
        if (key != null) label.gameObject.AddComponent<UILocalization>().Key = key;
        return label;
    }

    /// <summary>
    /// A null target adds no persistent listener here; several such buttons get theirs at the end
    /// of Build, once the manager components exist. The arg is stored with the listener, as in the
    /// "-1" that the back buttons pass to MoveOut.
    /// </summary>
    static Button Btn(string name, GameObject parent, Object target, string method, object arg = null, string sprite = null)
    {
        GameObject go = Go(name, parent);
        Image image = go.AddComponent<Image>();
        if (sprite != null) image.sprite = Resources.Load<Sprite>(sprite);
        Button button = go.AddComponent<Button>();
        if (target != null) button.onClick.AddPersistentListener(target, method, arg);
        return button;
    }

    /// <summary>
    /// All four full-screen backgrounds (main, mode, level, game) are made here and carry the
    /// BlackTheme tag.
    /// </summary>
    static Image Themed(string name, GameObject parent, string sprite)
    {
        Image image = Img(name, parent, sprite);
        image.gameObject.tag = "BlackTheme";
        return image;
    }

    /// <summary>
    /// 44100 samples on one channel at 44100 Hz make a clip one second long, with streaming off.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    public static void Build(bool amazon)
    {
        // Clearing keeps panels from an earlier Build out of the list that ScreenText reads.
        Screens.Clear();
        var roots = new List<GameObject>();
        // The canvas is a root, so it and every panel under it stay inactive until the roots are
        // activated.
        GameObject canvas = Go("Canvas", null);
        roots.Add(canvas);

        // Managers are made now so that the buttons can name them; their components come after the
        // panels', so that TSGame starts before TSMain.
        GameObject uiGo = Go("TSUIController", null);
        // These manager objects stay empty until the panels are built; only their creation comes
        // this early.
        GameObject soundGo = Go("TSSoundController", null);
        GameObject adsGo = Go("ADSController", null);
        GameObject iapGo = Go("IAPController", null);
        GameObject utilsGo = Go("Utils", null);
        GameObject mainGo = Go("TSMain", null);
        roots.AddRange(new[] { uiGo, soundGo, adsGo, iapGo, utilsGo, mainGo });
        // Prefabs is never added to roots, so it stays inactive: the level button and square made
        // under it serve as templates that TSLevelSelect and TSMatrix are given.
        GameObject prefabs = Go("Prefabs", null);

        // Main panel
        GameObject mainPanel = Go("MainPanel", canvas);
        // The order of Screens and of the canvas children matters: ScreenText drops every panel
        // before the last active full-screen one in canvas order.
        Screens.Add(mainPanel);
        Themed("MainBg", mainPanel, "bg_main");
        // The Rotating speed is set to 0.5, and the Bulb gets a FloatUpDown.
        Img("Halo", mainPanel).gameObject.AddComponent<Rotating>().speed = 0.5f;
        Img("Bulb", mainPanel).gameObject.AddComponent<FloatUpDown>();
        Image logo = Img("Logo", mainPanel);
        logo.gameObject.AddComponent<Animator>();
        logo.transform.localPosition = new Vector3(0, 400, 0);
        GameObject leds = Go("Leds", mainPanel);
        // Four LEDs, each with an Animator whose controller is loaded from Resources by name, and
        // a TSRandAniSpeed beside it.
        for (int i = 0; i < 4; i++)
        {
            Image led = Img("Led" + i, leds, "led_0_0");
            led.gameObject.AddComponent<Animator>().runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Led_Controller_0");
            led.gameObject.AddComponent<TSRandAniSpeed>();
        }
        GameObject mainStart = Go("BtnsStartPoint", mainPanel);
        // Each start point is a plain transform 900 units below its panel's centre, handed to the
        // panel's UI component as btnsStartPoint.
        mainStart.transform.localPosition = new Vector3(0, -900, 0);
        UITSMainPanel mainUi = mainPanel.AddComponent<UITSMainPanel>();
        TSMainPanel mainPanelScript = mainPanel.AddComponent<TSMainPanel>();
        Button playBtn = Btn("PlayBtn", mainPanel, mainUi, "MoveOut");
        Txt("PlayText", playBtn.gameObject, "PLAY", "Play");
        // The eight buttons in the bottom row are made without listeners; each is wired further
        // down to TSMain or NorvaZoUtils.
        Button mainSoundBtn = Btn("SoundBtn", mainPanel, null, null, null, "audio_icon_0");
        Button rateBtn = Btn("RateBtn", mainPanel, null, null);
        Button leaderboardBtn = Btn("LeaderboardBtn", mainPanel, null, null);
        Button storeBtn = Btn("StoreBtn", mainPanel, null, null);
        Button shareBtn = Btn("ShareBtn", mainPanel, null, null);
        Button moreBtn = Btn("MoreBtn", mainPanel, null, null);
        Button themeBtn = Btn("ThemeBtn", mainPanel, null, null, null, "but_moon");
        Button languageBtn = Btn("LanguageBtn", mainPanel, null, null);
        Button[] row = { mainSoundBtn, rateBtn, leaderboardBtn, storeBtn, shareBtn, moreBtn, themeBtn, languageBtn };
        // x is -420 + 120·i, so i = 0 gives -420 and i = 7 gives 420: eight buttons spaced 120
        // apart around the centre, all at y -500.
        for (int i = 0; i < row.Length; i++) row[i].transform.localPosition = new Vector3(-420 + 120 * i, -500, 0);
        // The language chooser starts active under the main panel and is handed to TSMain as
        // langChoiceView.
        GameObject langChoice = Go("LangChoiceView", mainPanel);
        Button englishBtn = Btn("EnglishBtn", langChoice, null, null);
        Txt("EnglishText", englishBtn.gameObject, "English");
        Button chineseBtn = Btn("ChineseBtn", langChoice, null, null);
        Txt("ChineseText", chineseBtn.gameObject, "中文");
        // The UI component receives GameObjects, while TSMainPanel and TSMain receive the Button
        // itself.
        mainUi.logo = logo.gameObject;
        mainUi.playBtn = playBtn.gameObject;
        mainUi.soundTogggleBtn = mainSoundBtn.gameObject;
        mainUi.rateBtn = rateBtn.gameObject;
        mainUi.leardboardBtn = leaderboardBtn.gameObject;
        mainUi.storeBtn = storeBtn.gameObject;
        mainUi.shareBtn = shareBtn.gameObject;
        mainUi.moreBtn = moreBtn.gameObject;
        mainUi.themeBtn = themeBtn.gameObject;
        mainUi.languageBtn = languageBtn.gameObject;
        mainUi.btnsStartPoint = mainStart;
        mainPanelScript.playBtn = playBtn;

        // Mode menu
        GameObject modePanel = Go("MenuModePanel", canvas, false);
        // The mode menu starts inactive, so at first ScreenText sees only the main and game panels
        // among the screens.
        Screens.Add(modePanel);
        Themed("ModeBg", modePanel, "bg_menu");
        GameObject modeStart = Go("BtnsStartPoint", modePanel);
        modeStart.transform.localPosition = new Vector3(0, -900, 0);
        UITSMenuModePanel modeUi = modePanel.AddComponent<UITSMenuModePanel>();
        TSMenuMode menuMode = modePanel.AddComponent<TSMenuMode>();
        // The title gets the localization key SelectMode, and each mode name below uses its own
        // name as the key.
        Text modeTitle = Txt("SelectText", modePanel, "SELECT MODE", "SelectMode");
        modeTitle.transform.localPosition = new Vector3(0, 500, 0);
        string[] modeNames = { "Easy", "Medium", "Hard", "Extreme" };
        var modeBtns = new Button[4];
        var modeTexts = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            // Each mode button passes its index as a string to MoveOut: Hard has i = 2, so it
            // passes "2" and sits at y = 300 - 200·2 = -100.
            modeBtns[i] = Btn(modeNames[i] + "Btn", modePanel, modeUi, "MoveOut", i.ToString());
            modeBtns[i].transform.localPosition = new Vector3(0, 300 - 200 * i, 0);
            Txt(modeNames[i] + "Name", modeBtns[i].gameObject, modeNames[i].ToUpper(), modeNames[i]);
            // A second label under each button starts as "0/0"; TSMenuMode is given it as that
            // mode's text.
            modeTexts[i] = Txt(modeNames[i] + "Text", modeBtns[i].gameObject, "0/0");
        }
        // The back button passes "-1" to the same MoveOut that the mode buttons call with "0" to
        // "3".
        Button modeBack = Btn("BackBtn", modePanel, modeUi, "MoveOut", "-1");
        modeUi.selectText = modeTitle.gameObject;
        modeUi.easyBtn = modeBtns[0].gameObject;
        modeUi.mediumBtn = modeBtns[1].gameObject;
        modeUi.hardBtn = modeBtns[2].gameObject;
        modeUi.extremeBtn = modeBtns[3].gameObject;
        modeUi.backBtn = modeBack.gameObject;
        modeUi.btnsStartPoint = modeStart;
        // TSMenuMode is given the Button and Text components, while UITSMenuModePanel above gets
        // their GameObjects.
        menuMode.easyBtn = modeBtns[0];
        menuMode.mediumBtn = modeBtns[1];
        menuMode.hardBtn = modeBtns[2];
        menuMode.extremeBtn = modeBtns[3];
        menuMode.backBtn = modeBack;
        menuMode.selectLevelText = modeTitle;
        menuMode.easyBtnText = modeTexts[0];
        menuMode.mediumBtnText = modeTexts[1];
        menuMode.hardBtnText = modeTexts[2];
        menuMode.extremeBtnText = modeTexts[3];

        // Level select
        GameObject levelPanel = Go("LevelSelectPanel", canvas, false);
        // The level panel starts inactive like the mode menu.
        Screens.Add(levelPanel);
        Themed("LevelBg", levelPanel, "bg_menu");
        GameObject levelStart = Go("BtnsStartPoint", levelPanel);
        levelStart.transform.localPosition = new Vector3(0, -900, 0);
        UITSLevelSelectPanel levelUi = levelPanel.AddComponent<UITSLevelSelectPanel>();
        TSLevelSelect levelSelect = levelPanel.AddComponent<TSLevelSelect>();
        Text levelTitle = Txt("SelectText", levelPanel, "SELECT LEVEL", "SelectLevel");
        levelTitle.transform.localPosition = new Vector3(0, 500, 0);
        Button levelBack = Btn("BackBtn", levelPanel, levelUi, "MoveOut", "-1");
        // Both best-score texts start empty, and ScreenText skips empty texts, so they print
        // nothing until set.
        Text currBest = Txt("CurrLevelBestText", levelPanel, "");
        Text totalBest = Txt("TotalBestText", levelPanel, "");
        GameObject levelScroll = Go("ScrollView", levelPanel);
        GridLayoutGroup levelGrid = Go("Grid", levelScroll).AddComponent<GridLayoutGroup>();
        // Four columns make ScreenText print the level buttons four to a line.
        levelGrid.constraintCount = 4;
        levelUi.selectText = levelTitle.gameObject;
        levelUi.backBtn = levelBack.gameObject;
        levelUi.scrollRect = levelScroll;
        levelUi.grid = levelGrid.gameObject;
        levelUi.btnsStartPoint = levelStart;
        levelSelect.selectLevelText = levelTitle;
        levelSelect.backBtn = levelBack;
        levelSelect.currLevelBestText = currBest;
        levelSelect.totalBestText = totalBest;
        levelSelect.scrollRect = levelScroll;
        levelSelect.grid = levelGrid;

        // Level-button prefab
        Button levelBtn = Btn("LevelBtn", prefabs, null, null, null, "but_level_0");
        // This button is the template TSLevelSelect is given; ScreenText matches its clones by the
        // name with "(Clone)" cut off.
        TSLevelButton levelButton = levelBtn.gameObject.AddComponent<TSLevelButton>();
        levelButton.LevelText = Txt("LevelText", levelBtn.gameObject, "1");
        levelButton.StarsGroup = Go("StarsGroup", levelBtn.gameObject);
        levelButton.Star1 = Img("Star1", levelButton.StarsGroup);
        levelButton.Star2 = Img("Star2", levelButton.StarsGroup);
        levelButton.Star3 = Img("Star3", levelButton.StarsGroup);
        // Each star has an Animator; ScreenText counts a star as earned when its "status" integer
        // is 1.
        foreach (Image star in new[] { levelButton.Star1, levelButton.Star2, levelButton.Star3 }) star.gameObject.AddComponent<Animator>();
        // The medal starts inactive, and ScreenText adds an M only when it is active.
        levelButton.medalImg = Img("Medal", levelBtn.gameObject, null, false);
        levelSelect.levelBtn = levelBtn;

        // Game panel, active at first
        GameObject gamePanel = Go("GamePanel", canvas);
        // The game panel is active at first and comes after the main panel on the canvas, so
        // ScreenText shows it, not the main panel.
        Screens.Add(gamePanel);
        Themed("GameBg", gamePanel, "bg_game");
        TSGame game = gamePanel.AddComponent<TSGame>();
        TSMatrix matrix = gamePanel.AddComponent<TSMatrix>();
        Text timerText = Txt("TimerText", gamePanel, "0");
        timerText.gameObject.AddComponent<ScaleInOut>();
        GameObject sandClock = Go("SandClock", gamePanel);
        // The upper sand image starts with fillAmount 0.
        TestFillAmount fill = sandClock.AddComponent<TestFillAmount>();
        fill.imgup = Img("SandUp", sandClock);
        fill.imgup.fillAmount = 0;
        fill.imgdown = Img("SandDown", sandClock);
        Text levelText = Txt("LevelText", gamePanel, "LEVEL 1");
        Text pointsText = Txt("PointsText", gamePanel, "0 PTS");
        // The game panel's back, restart and hint buttons call methods on TSGame directly; its
        // sound button is wired to TSMain later.
        Button gameBack = Btn("BackBtn", gamePanel, game, "OnBackBtnClick");
        Button gameSound = Btn("SoundBtn", gamePanel, null, null, null, "audio_icon1_0");
        Button restartBtn = Btn("RestartBtn", gamePanel, game, "restart");
        Button hintBtn = Btn("HintBtn", gamePanel, game, "CheckGetOrUseHint");
        Text hintText = Txt("HintText", hintBtn.gameObject, "HINT", "Hint");
        GameObject gameScroll = Go("ScrollView", gamePanel);
        ScrollRect scrollRect = gameScroll.AddComponent<ScrollRect>();
        var grids = new GridLayoutGroup[4];
        string[] gridNames = { "squareGrid33", "squareGrid55", "squareGrid57", "squareGrid68" };
        for (int i = 0; i < 4; i++)
        {
            // One grid per mode, each inactive, with its column count taken from
            // TSInitData.num_cols for that mode; ScreenText uses the same count to break the cells
            // into rows.
            grids[i] = Go(gridNames[i], gameScroll, false).AddComponent<GridLayoutGroup>();
            grids[i].constraintCount = TSInitData.num_cols[i];
        }
        GameObject victory = Go("VictoryParticles", gamePanel);
        game.timerText = timerText;
        game.levelText = levelText;
        game.pointsText = pointsText;
        game.hintText = hintText;
        game.backBtn = gameBack;
        game.soundToggleBtn = gameSound;
        game.restartBtn = restartBtn;
        game.getHintBtn = hintBtn;
        game._oMatrix = matrix;
        game.testAni = victory;
        // squareGrid starts as the same object as squareGrid33, the first mode's grid.
        game.squareGrid = grids[0];
        game.squareGrid33 = grids[0];
        game.squareGrid55 = grids[1];
        game.squareGrid57 = grids[2];
        game.squareGrid68 = grids[3];
        game.scrollRect = scrollRect;
        // The particle system is added to the same object that is given to TSGame as testAni.
        game.victoryPart = victory.AddComponent<ParticleSystem>();

        // Square prefab
        GameObject square = Go("Square", prefabs);
        // The square template carries an Image, a Button and a TSSquare on one object.
        Image squareImage = square.AddComponent<Image>();
        Button squareBtn = square.AddComponent<Button>();
        TSSquare tsSquare = square.AddComponent<TSSquare>();
        // The rotating child holds the pipe image, its Animator and TSRotatingSquare; ScreenText
        // reads this child's z rotation as the square's angle.
        GameObject rotate = Go("rotateSquare", square);
        Image rotateImg = rotate.AddComponent<Image>();
        Animator pipeAnimator = rotate.AddComponent<Animator>();
        TSRotatingSquare rs = rotate.AddComponent<TSRotatingSquare>();
        tsSquare.img1 = Img("img1", rotate).gameObject;
        tsSquare.img2 = Img("img2", rotate).gameObject;
        tsSquare.img3 = Img("img3", rotate).gameObject;
        tsSquare.img4 = Img("img4", rotate).gameObject;
        // imgs holds the same four objects as img1 to img4.
        tsSquare.imgs = new[] { tsSquare.img1, tsSquare.img2, tsSquare.img3, tsSquare.img4 };
        tsSquare.drawLineImg = Img("drawLineImg", rotate);
        tsSquare.blinkImg = Img("blinkImg", rotate);
        // The LED child starts inactive; ScreenText reads its Animator's "status" to tell whether
        // a type 4 square is lit.
        GameObject ledSquare = Go("ledSquare", square, false);
        Image ledImg = ledSquare.AddComponent<Image>();
        Animator ledAnimator = ledSquare.AddComponent<Animator>();
        tsSquare.debugText = Txt("debugText", square, "");
        tsSquare.rotateSquare = rotate;
        tsSquare.ledSquare = ledSquare;
        tsSquare.selfBtn = squareBtn;
        tsSquare.rs = rs;
        rs.rotateImg = rotateImg;
        rs.blinkImg = tsSquare.blinkImg;
        rs.drawLineImg = tsSquare.drawLineImg;
        rs.ledImg = ledImg;
        rs.ledAnimator = ledAnimator;
        rs.pipeAnimator = pipeAnimator;
        // Every clone of the square keeps this listener, which calls onClickedSquare with true.
        squareBtn.onClick.AddPersistentListener(tsSquare, "onClickedSquare", true);
        // TSMatrix is given the square's Button as its template.
        matrix.squareBtn = squareBtn;

        // Help panel
        GameObject helpPanel = Go("HelpPanel", canvas, false);
        // The help panel's own Image stays enabled, so ScreenText.Click treats it as covering the
        // panels before it.
        helpPanel.AddComponent<Image>();
        Txt("HelpText", helpPanel, "Turn the pipes until the light reaches every square.", "HelpTip");
        GameObject handStart = Go("HandStart", helpPanel);
        GameObject handEnd = Go("HandEnd", helpPanel);
        // HandStart stays at the panel origin and HandEnd sits 300 below; both are given to the
        // MoveIn on the hand as its start and end.
        handEnd.transform.localPosition = new Vector3(0, -300, 0);
        MoveIn hand = Img("Hand", helpPanel).gameObject.AddComponent<MoveIn>();
        hand.startObj = handStart;
        hand.endObj = handEnd;
        // The close button calls TSGame, not the UI controller.
        Button helpClose = Btn("CloseBtn", helpPanel, game, "CloseHelpPanel");
        Txt("CloseText", helpClose.gameObject, "OK", "OK");

        // Lose panel
        GameObject endPanel = Go("EndPanel", canvas, false);
        // The Image is added but disabled, so ScreenText.Click does not count the end panel as a
        // cover, and panels before it still take taps.
        endPanel.AddComponent<Image>().enabled = false;
        GameObject endStart = Go("BtnsStartPoint", endPanel);
        // This start point is 1500 units down, further than the 900 used by the menus.
        endStart.transform.localPosition = new Vector3(0, -1500, 0);
        Image endBg = Img("Bg", endPanel);
        UITSEndPanel endUi = endPanel.AddComponent<UITSEndPanel>();
        TSLose lose = endPanel.AddComponent<TSLose>();
        endUi.bg = endBg;
        endUi.endText = Txt("EndText", endBg.gameObject, "TIME'S UP", "GameOver");
        // Home passes "-1" and Restart passes "0" to the end panel's MoveOut.
        endUi.homeBtn = Btn("HomeBtn", endBg.gameObject, endUi, "MoveOut", "-1");
        endUi.restartBtn = Btn("RestartBtn", endBg.gameObject, endUi, "MoveOut", "0");
        // More Time goes to TSLose rather than to the end panel's UI component.
        Button moreTime = Btn("MoreTimeBtn", endBg.gameObject, lose, "OnMoreTimeBtnClick");
        Txt("MoreTimeText", moreTime.gameObject, "MORE TIME", "MoreTime");
        endUi.btnsStartPoint = endStart;

        // Win panel
        GameObject winPanel = Go("WinPanel", canvas, false);
        // An enabled own Image makes the win panel a cover for ScreenText.Click.
        winPanel.AddComponent<Image>();
        TSWin win = winPanel.AddComponent<TSWin>();
        Txt("WinText", winPanel, "LEVEL COMPLETE", "Win");
        GameObject stars = Go("Stars", winPanel);
        win.star1 = Img("Star1", stars).gameObject;
        win.star2 = Img("Star2", stars).gameObject;
        win.star3 = Img("Star3", stars).gameObject;
        // Home and Next are not stored in fields; they reach TSWin only through these listeners.
        Btn("HomeBtn", winPanel, win, "OnHomeBtnClick");
        Btn("NextBtn", winPanel, win, "OnNextBtnClick");

        // Confirm panel with its seven questions
        GameObject confirmPanel = Go("ConfirmPanel", canvas, false);
        // Like the end panel, the confirm panel's own Image is disabled, so it does not block taps
        // on the panels before it.
        confirmPanel.AddComponent<Image>().enabled = false;
        Image confirmBg = Img("Bg", confirmPanel);
        UITSConfirmPanel confirm = confirmPanel.AddComponent<UITSConfirmPanel>();
        confirm.bg = confirmBg;
        // Each row holds the sub-panel name, a prefix, the localization key and the default text;
        // the prefix names the text and the Yes and No handlers, so "GT" gives GTText,
        // GTYesBtnClick and GTNoBtnClick.
        string[][] questions =
        {
            new[] { "GetTimePanel", "GT", "GetTime", "Watch a video for more time?" },
            new[] { "GetHintPanel", "GH", "GetHint", "Watch a video for a hint?" },
            new[] { "ExitGamePanel", "EG", "ExitGame", "Leave this game?" },
            new[] { "UseHintPanel", "UH", "UseHint", "Use a hint?" },
            new[] { "GotoStorePanel", "GS", "GoToStore", "Rate us to unlock the night theme?" },
            new[] { "FollowFbPanel", "FF", "FollowUs", "Follow our page?" },
            new[] { "BuyHintPanel", "BH", "BuyHint", "Buy 20 hints?" },
        };
        var subPanels = new GameObject[questions.Length];
        var texts = new Text[questions.Length];
        var yes = new Button[questions.Length];
        var no = new Button[questions.Length];
        for (int i = 0; i < questions.Length; i++)
        {
            // Every sub-panel starts inactive under the Bg image.
            subPanels[i] = Go(questions[i][0], confirmBg.gameObject, false);
            texts[i] = Txt(questions[i][1] + "Text", subPanels[i], questions[i][3], questions[i][2]);
            // Every Yes and No button across the sub-panels is named YesBtn or NoBtn, so "click
            // YesBtn N" picks among those in hierarchy order.
            yes[i] = Btn("YesBtn", subPanels[i], confirm, questions[i][1] + "YesBtnClick");
            Txt("YesText", yes[i].gameObject, "YES", "Yes");
            no[i] = Btn("NoBtn", subPanels[i], confirm, questions[i][1] + "NoBtnClick");
            Txt("NoText", no[i].gameObject, "NO", "No");
        }
        // Only some texts and buttons are stored in fields; the others are reached only through
        // the listeners set in the loop.
        confirm.getTimeGamePanel = subPanels[0];
        confirm.getHintPanel = subPanels[1];
        confirm.exitGamePanel = subPanels[2];
        confirm.useHintPanel = subPanels[3];
        confirm.gotoStorePanel = subPanels[4];
        confirm.followFbPanel = subPanels[5];
        confirm.buyHintIapPanel = subPanels[6];
        confirm.gtcenterText = texts[0];
        confirm.gtyesBtn = yes[0];
        confirm.gtnoBtn = no[0];
        confirm.ghcenterText = texts[1];
        confirm.ghyesBtn = yes[1];
        confirm.ghnoBtn = no[1];
        // The exit question uses the field names without a prefix.
        confirm.centerText = texts[2];
        confirm.yesBtn = yes[2];
        confirm.noBtn = no[2];
        confirm.uhyesBtn = yes[3];
        confirm.uhnoBtn = no[3];
        confirm.GSText = texts[4];

        // Tip panel
        GameObject tipPanel = Go("TipPanel", canvas, false);
        // The tip panel's own Image stays enabled, so it covers the panels before it.
        tipPanel.AddComponent<Image>();
        UITSTipPanel tip = tipPanel.AddComponent<UITSTipPanel>();
        tip.tipText = Txt("TipText", tipPanel, "");
        // The close button gets its HideTip listener once TSUIController exists.
        Button tipClose = Btn("CloseBtn", tipPanel, null, null);

        // Camera-fade overlay used between screens
        GameObject translatePanel = Go("TranslatePanel", canvas, false);
        // A clear colour has alpha 0, so ScreenText.Visible counts the fade image as not visible.
        Img("Fade", translatePanel).color = Color.clear;

        Text comingText = Txt("ComingText", canvas, "Function Coming Soon!", "ComingSoon");
        // Zero scale hides the text in ScreenText until something scales it up.
        comingText.transform.localScale = Vector3.zero;

        // Managers
        TSUIController ui = uiGo.AddComponent<TSUIController>();
        // The tip's close button calls HideTip on the UI controller.
        tipClose.onClick.AddPersistentListener(ui, "HideTip");
        ui.cameraTexture = new Texture2D();
        // The UI controller is given every panel, the game panel and the fade overlay included.
        ui.mainPanel = mainPanel;
        ui.menuModePanel = modePanel;
        ui.levelSelectPanel = levelPanel;
        ui.helpPanel = helpPanel;
        ui.endPanel = endPanel;
        ui.winPanel = winPanel;
        ui.tipPanel = tipPanel;
        ui.confirmPanel = confirmPanel;
        ui.gamePanel = gamePanel;
        ui.translatePanel = translatePanel;

        TSSoundController sound = soundGo.AddComponent<TSSoundController>();
        // Effects and music play on two separate AudioSources on child objects of the sound
        // controller.
        sound.audioSource = Go("Effects", soundGo).AddComponent<AudioSource>();
        sound.mainaudioSource = Go("Music", soundGo).AddComponent<AudioSource>();
        // Every clip is one of the generated one-second clips.
        sound.clickClip = Clip("click");
        sound.gameoverClip = Clip("gameover");
        sound.gamewinClip = Clip("gamewin");
        sound.lightoffClip = Clip("lightoff");
        sound.lightonClip = Clip("lighton");
        sound.rotationClip = Clip("rotation");
        sound.soundtrackClip = Clip("soundtrack");
        sound.timerClip = Clip("timer");
        sound.drawlineClip = Clip("drawline");

        // The ad and purchase controllers are added with no fields set.
        adsGo.AddComponent<ADSController>();
        iapGo.AddComponent<IAPController>();

        NorvaZoUtils utils = utilsGo.AddComponent<NorvaZoUtils>();
        // NativeShare sits on the same object as NorvaZoUtils.
        utilsGo.AddComponent<NativeShare>();
        // This flag comes from the "amazon" command-line argument.
        utils.isAmazon = amazon;
        utils.PACKAGE_NAME = "PACKAGE_NAME_PLACEHOLDER";
        utils.APPLE_ID = "APPLE_ID_PLACEHOLDER";
        utils.APP_NAME = "APP_NAME_PLACEHOLDER";
        // NorvaZoUtils is given the coming-soon text that starts at zero scale.
        utils.comingText = comingText.gameObject;

        TSMain main = mainGo.AddComponent<TSMain>();
        // TSMain is given the same theme, sound and play buttons that UITSMainPanel received as
        // GameObjects.
        main.themeBtn = themeBtn;
        main.soundToggleBtn = mainSoundBtn;
        main.playBtn = playBtn;
        main.leds = leds;
        main.logo = logo;
        main.menuModePanel = modePanel;
        main.levelSelectPanel = levelPanel;
        main.helpPanel = helpPanel;
        main.endPanel = endPanel;
        main.winPanel = winPanel;
        main.confirmPanel = confirmPanel;
        main.langChoiceView = langChoice;
        // TSMain shares the music AudioSource made for the sound controller above.
        main.mainAudioSource = sound.mainaudioSource;

        // TSGame's panel fields are set here because these panels are made after the game panel.
        game.endPanel = endPanel;
        game.helpPanel = helpPanel;
        game.winPanel = winPanel;

        // Buttons that call the managers
        mainSoundBtn.onClick.AddPersistentListener(main, "SoundToggleClick", mainSoundBtn);
        // Both sound buttons call the same SoundToggleClick and pass themselves as the argument.
        gameSound.onClick.AddPersistentListener(main, "SoundToggleClick", gameSound);
        rateBtn.onClick.AddPersistentListener(utils, "Rate");
        leaderboardBtn.onClick.AddPersistentListener(utils, "ShowLeaderBoard");
        // The store button calls TSMain's BuyHintBtnClick.
        storeBtn.onClick.AddPersistentListener(main, "BuyHintBtnClick");
        shareBtn.onClick.AddPersistentListener(utils, "Share");
        moreBtn.onClick.AddPersistentListener(utils, "MoreGame");
        themeBtn.onClick.AddPersistentListener(main, "ThemeBtnClick");
        languageBtn.onClick.AddPersistentListener(main, "ShowLangChoice");
        // The two language buttons call the same SetLanuage, with "English" or "Chinese" as the
        // argument.
        englishBtn.onClick.AddPersistentListener(main, "SetLanuage", "English");
        chineseBtn.onClick.AddPersistentListener(main, "SetLanuage", "Chinese");

        // Roots are activated in list order, the canvas first and then the managers in the order
        // they were listed; Prefabs stays inactive.
        foreach (GameObject root in roots) root.SetActive(true);
    }
}
