/*
 * Switches the game's UI panels on and off and runs a short fade overlay between screens. The four
 * screen panels (main, mode menu, level select and game) are exclusive: the Show methods for the
 * first three turn the others off. Help, end, win, tip and confirm open on top without touching
 * them. Showing the confirm panel stops the TSGame countdown and hiding it resumes it, so the two
 * calls must be paired. Other scripts reach it through the cached Instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TSUIController : MonoBehaviour {

    public Texture2D cameraTexture;

    private bool faded = false;

    // UI Button
    public GameObject mainPanel;
    public GameObject menuModePanel;
    public GameObject levelSelectPanel;
    public GameObject helpPanel;
    public GameObject endPanel;
    public GameObject winPanel;
    public GameObject tipPanel;
    public GameObject confirmPanel;
    public GameObject gamePanel;
    public GameObject translatePanel;
    /// <summary>
    /// Start fills this with the main, mode menu and level select panels, replacing whatever the
    /// inspector assigned.
    /// </summary>
    public GameObject[] allPanels;

    public static TSUIController s_instance;
    
    public static TSUIController Instance
    {
        // Found once with FindObjectOfType and cached in the static field; stays null while no
        // instance exists in the scene.
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<TSUIController>();
            }

            return s_instance;
        }
    }

    //________________________________________________________________________________________________
    // Check pad
    bool CheckIsPad()
    {
        const float minimumSizeInInches = 7.0f;
        // The diagonal in inches is the pixel diagonal over Screen.dpi. Example: 1080 by 1920 at
        // 440 dpi gives sqrt(4852800), about 2203 pixels, or about 5.0 inches, so the device
        // counts as a phone. If dpi reads 0, the quotient is infinity and the device counts as a
        // tablet.
        float screenDiagonal = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;

        if (screenDiagonal >= minimumSizeInInches)
        {
            // Tablet
            Debug.Log("安卓平板");

            return true;
        }
        else
        {
            // Phone
            Debug.Log("安卓手机");
        }

        return false;
    }

    public void FadeCamera()
    {
        StartCoroutine(FadeCameraStart());
    }

    IEnumerator FadeCameraStart()
    {
        translatePanel.SetActive(true);

        // Each child fades in over 0.3 seconds, and one child starts per frame because yield
        // return 1 waits a single frame.
        foreach (Transform child in translatePanel.transform)
        {
                iTween.FadeTo(child.gameObject, iTween.Hash("amount", 1, "time", 0.3f));

                yield return 1;
            
        }

        // Children stay visible for 1.2 seconds before fading out. The later 0.3-second wait
        // matches the fade-out time, so the panel is deactivated only after that fade has run.
        yield return new WaitForSeconds(1.2f);

        FadeCameraOver();

        yield return new WaitForSeconds(0.3f);

        translatePanel.SetActive(false);
    }

    void FadeCameraOver()
    {
        foreach (Transform child in translatePanel.transform)
        {
            iTween.FadeTo(child.gameObject, iTween.Hash("amount", 0, "time", 0.3f));
        }
    }

    // ____________________________________________________________________________________________________________________
    // Show games main menu
    public void ShowMenuMode()
    {
        // Only the mode menu stays on here; ShowLevelSelect and ShowMain follow the same pattern
        // with their own panel on.
        menuModePanel.SetActive(true);
        levelSelectPanel.SetActive(false);
        mainPanel.SetActive(false);
        gamePanel.SetActive(false);
    }

    //________________________________________________________________________________________________
    // Show level selection panel
    public void ShowLevelSelect()
    {
        levelSelectPanel.SetActive(true);
        mainPanel.SetActive(false);
        menuModePanel.SetActive(false);
        gamePanel.SetActive(false);
    }

    //________________________________________________________________________________________________
    // Show Help page
    public void ShowHelp()
    {
        helpPanel.SetActive(true);
    }

    //________________________________________________________________________________________________
    // Show Lose panel when player fail the game
    public void ShowEnd()
    {
        endPanel.SetActive(true);
    }

    public void ShowWin()
    {
        winPanel.SetActive(true);
    }
    public void HideEnd()
    {
        endPanel.SetActive(false);
    }

    public void HideWin()
    {
        winPanel.SetActive(false);
    }
    //________________________________________________________________________________________________
    // Hide Tip panel
    public void HideTip()
    {
        tipPanel.SetActive(false);
    }

    //________________________________________________________________________________________________
    // Show Tip panel with tip string
    public void ShowTip(string str)
    {
        tipPanel.SetActive(true);
        tipPanel.GetComponent<UITSTipPanel>().SetTipString(str);
    }

    //________________________________________________________________________________________________
    // Show start page panel
    public void ShowMain()
    {
        mainPanel.SetActive(true);
        menuModePanel.SetActive(false);
        levelSelectPanel.SetActive(false);
        gamePanel.SetActive(false);
    }

    //________________________________________________________________________________________________
    // Show ask for confirmation panel
    public void ShowConfirm(int confirmType, string textKey = "") // confirmType: one of Settings.CONFIRM_TYPE_*
    {
        confirmPanel.SetActive(true);

        UITSConfirmPanel.Instance.ShowConfirmPanelContent(confirmType, textKey);

        // The countdown is touched only when a TSGame instance is found, and HideConfirm resumes
        // it under the same check.
        if (TSGame.Instance != null)
            TSGame.Instance.StopGameCountDown();
    }
    //________________________________________________________________________________________________
    // Hide confirm panel
    public void HideConfirm()
    {
        confirmPanel.SetActive(false);

        if (TSGame.Instance != null)
            TSGame.Instance.ResumeGameCountDown();
    }
    //________________________________________________________________________________________________
    // Hide help page
    public void HideHelp()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
        helpPanel.SetActive(false);
    }

    public void ShowGame()
    {
        gamePanel.SetActive(true);
    }

    //________________________________________________________________________________________________
    public void UpdateThemeDisplay()
    {
        // FindGameObjectsWithTag returns only active objects, so BlackTheme images that are
        // inactive at this moment keep their old sprite.
        GameObject[] blackThemeImage = GameObject.FindGameObjectsWithTag("BlackTheme");

        // ThemeType 0, also the default when unset, selects the normal sprites; any other value
        // selects the "_black" ones.
        int iTheme = PlayerPrefs.GetInt("ThemeType", 0);
        string mName;

        if (iTheme == 0)   // Normal
        {            
            for (int i = 0; i < blackThemeImage.Length; i++)
            {
                mName = blackThemeImage[i].GetComponent<Image>().sprite.name;
                if (mName.Contains("_black"))
                {
                    // Example: "button_black" becomes "button", and a name without the suffix is
                    // loaded unchanged, so repeated calls keep the same sprite.
                    mName = mName.Replace("_black", string.Empty);
                }

                // The sprite is loaded by name from a Resources folder.
                blackThemeImage[i].GetComponent<Image>().sprite = Resources.Load<Sprite>(mName);
            }            
        }            
        else
        {
            for (int i = 0; i < blackThemeImage.Length; i++)
            {
                mName = blackThemeImage[i].GetComponent<Image>().sprite.name;
                if (!mName.Contains("_black"))
                {
                    // Example: "button" becomes "button_black"; a name that already contains the
                    // suffix is left as it is.
                    mName += "_black";
                }

                blackThemeImage[i].GetComponent<Image>().sprite = Resources.Load<Sprite>(mName);
            }            
        }
    }
    
    //________________________________________________________________________________________________
    // Use this for initialization
    void Start()
    {
        allPanels = new GameObject[3];
        allPanels[0] = mainPanel;
        allPanels[1] = menuModePanel;
        allPanels[2] = levelSelectPanel;
        // Adds iTween's camera fade overlay using this texture at depth 200.
        iTween.CameraFadeAdd(cameraTexture, 200);
    }

    //________________________________________________________________________________________________
    // Update is called once per frame
    void Update()
    {

    }
}
