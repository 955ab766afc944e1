/*
 * Builds the level-select grid for one difficulty mode and starts a level when a button is
 * clicked. ReFreshUI stores the mode and shows the total and best scores from TSMain. It then
 * replaces every button in the grid with one new button per level. Levels up to the last reached
 * level get stars and a click handler; later levels are shown locked. The click handler fades the
 * camera and calls TSMain.GotoGame after a short coroutine delay. ScrollToRightPos then shifts the
 * grid so the row of the last reached level is in view.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class TSLevelSelect : MonoBehaviour
{
    public Text selectLevelText;
    public Button backBtn;
    public Text currLevelBestText;
    public Text totalBestText;
    public GameObject scrollRect;
    public GridLayoutGroup grid;
    public Button levelBtn;
    public Vector3 gridInitPos;

    /// <summary>
    /// Set only by ReFreshUI; addStars, the click handlers and ScrollToRightPos use it to index
    /// TSMain's per-mode arrays.
    /// </summary>
    int _iMode;

    public static TSLevelSelect s_instance;

    /// <summary>
    /// Finds the scene's instance on first access and caches it in s_instance.
    /// </summary>
    public static TSLevelSelect Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = GameObject.FindObjectOfType<TSLevelSelect>();
            }
            return s_instance;
        }
    }

    void _init()
    {
        _createNewLevelPage(0, Settings.NUM_LEVELS);
    }

    public void OnBackBtnClick()
    {
        TSMain.Instance.GotoMenuMode();
    }

    private void _createNewLevelPage(int iStartLevel, int iEndLevel)
    {
    }


    /// <summary>
    /// Lights star n+1 when the stored star count for the level is greater than n, so a count of 2
    /// lights Star1 and Star2. A null or empty array lights no stars.
    /// </summary>
    void addStars(int iLevel, TSLevelButton paramlevelButton)
    {
        for (int n = 0; n < 3; n++)
        {
            int[] stars = TSMain.Instance.s_aLevelStars[_iMode];
            if (stars != null && stars.Length != 0 && stars[iLevel] > n)
            {
                if (n == 0)
                {
                    paramlevelButton.Star1.GetComponent<Animator>().SetInteger("status", 1);
                }
                else if (n == 1)
                {
                    paramlevelButton.Star2.GetComponent<Animator>().SetInteger("status", 1);
                }
                else
                {
                    paramlevelButton.Star3.GetComponent<Animator>().SetInteger("status", 1);
                }
            }
        }
    }

    public void ReFreshUI(int iMode)
    {
        _iMode = iMode;
        totalBestText.text = "TOTAL SCORE: " + TSMain.Instance.s_iTotalScore ;
        currLevelBestText.text = Settings.TEXT_DIFFICULTY[_iMode] + " BEST SCORE:  " + TSMain.Instance.s_aBestScore[_iMode];
        // Overwrites the global level count with this mode's level total, so the loop and grid
        // height below follow the mode.
        Settings.NUM_LEVELS = TSLevelSettings.MATRIX_SETTINGS[_iMode].Count;

        for (int n = 0; n < grid.transform.childCount; n++)
        {
            Destroy(grid.transform.GetChild(n).gameObject);
        }
        RectTransform rec = grid.GetComponent<RectTransform>();
        // Four buttons per row at 145 units per row; for example, 10 levels gives ceil(2.5) = 3
        // rows and a height of 435.
        rec.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (int)(Math.Ceiling(Settings.NUM_LEVELS / 4.0) * 145));
        Sprite[] sp;
        int lastLevel = TSMain.Instance.s_aLastLevel[_iMode];
        for (int n = 0; n < Settings.NUM_LEVELS; n++)
        {
            Button button = GameObject.Instantiate(levelBtn);
            TSLevelButton lb = button.GetComponent<TSLevelButton>();

            lb.LevelText.text = (n + 1).ToString();
            lb.LevelText.color = Color.black;
            button.transform.parent = grid.transform;
            button.transform.localScale = Vector3.zero;
            button.transform.localPosition = Vector3.zero;

            // lastLevel is compared with the 1-based level number. The level equal to lastLevel
            // gets stars but keeps its number visible; earlier levels also show a medal and have
            // transparent text.
            if ((n + 1) <= lastLevel)
            {
                addStars(n, lb);
                if ((n + 1) < lastLevel)
                {
                    lb.medalImg.gameObject.SetActive(true);
                    lb.LevelText.color = new Color(0, 0, 0,0);
                }

                button.onClick.AddListener(() => {
                    TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
                    TSUIController.Instance.FadeCamera();
                    // The 0-based level index is read back from the button's label rather than
                    // from the loop variable.
                    StartCoroutine(FadeCamera(_iMode, int.Parse(lb.LevelText.text) - 1));
                });
            }
            else
            {
                // A locked level uses sprite 1 of the but_level sheet and has its Button component
                // disabled.
                sp = Resources.LoadAll<Sprite>(@"but_level");

                lb.LevelText.color = Color.white;
                button.GetComponent<Image>().sprite = sp[1];
                button.GetComponent<Button>().enabled = false;
            }

           
        }
        ScrollToRightPos();
    }

    IEnumerator FadeCamera(int md, int lv)
    {
        // Waits 0.5 seconds after FadeCamera is started before switching to the game.
        yield return new WaitForSeconds(0.5f);
        TSMain.Instance.GotoGame(md,lv);
    }



    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
    }

    void ScrollToRightPos()
    {
        int lastLevel = TSMain.Instance.s_aLastLevel[_iMode];
        // Integer division by the four buttons per row. For example, lastLevel 20 gives row 5, so
        // y = 300 + 2 * 145 = 590; row 3 or less resets y to 0.
        int row = lastLevel / 4;
        if (row > 3)
        {
            Vector3 localPosition = grid.transform.localPosition;
            localPosition.y = 300 + (row-3) * 145;
            grid.transform.localPosition = localPosition;
        }
        else
        {
            Vector3 localPosition = grid.transform.localPosition;
            localPosition.y = 0;
            grid.transform.localPosition = localPosition;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
