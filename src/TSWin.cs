/*
 * Fills the win panel for a finished level and handles its buttons. InitData stores the mode,
 * level, time spent and star count, reads the mode's best score, computes a score from the time
 * left and shows the earned stars. OnNextBtnClick then uses the stored mode and level to open the
 * next level. After the last level it opens level select with a store prompt instead. Start
 * reports a total, built from the last reached level of each mode, to the leaderboard.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TSWin : MonoBehaviour
{
    int _iMode;
    int _iTimeSpent;
    int _iScore;
    int _iBestScore;
    int _iLevel;
    int _iLevelStars;

    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    public static TSWin s_instance;

    public static TSWin Instance
    {
        get

        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<TSWin>();
            }

            return s_instance;
        }
    }

    //________________________________________________________________________________________________
    // Init Data

    public void InitData(int iMode, int iTimeSpent, int iLevel, int iLevelStars)
    {
        // The score below is the time left in hundreds, rounded up, times the mode's multiplier.
        // Example: a TIME of 6000 with 2550 spent gives 3450 / 100 = 34.5, which rounds up to 35
        // before multiplying. The decimal cast keeps the fraction for Ceiling to round.
        _iMode = iMode;
        _iTimeSpent = iTimeSpent;
        _iLevel = iLevel;
        _iLevelStars = iLevelStars;
        // Get best score;
        _iBestScore = TSMain.Instance.s_aBestScore[_iMode];

        // Add score
        _iScore = (int)Math.Ceiling((decimal)(Settings.TIME[_iMode] - _iTimeSpent) / 100) * Settings.SCORE_MULTIPLIER[_iMode];

        AddStars();

    }



    // BUTTONS
    //________________________________________________________________________________________________
    // Handle when home button is pressed
    public void OnHomeBtnClick()
    {
        TSUIController.Instance.HideWin();
        TSMain.Instance.GotoMenu();
    }

    //________________________________________________________________________________________________
    // Handle when next button is pressed
    public void OnNextBtnClick()
    {
        StartCoroutine(OnBtnClick());
    }

    IEnumerator OnBtnClick()
    {
        TSUIController.Instance.FadeCamera();

        yield return new WaitForSeconds(0.5f);

        // The next index must be below the mode's level count; with 20 entries, finishing level 19
        // leads to level select instead.
        if (_iLevel + 1 < TSLevelSettings.MATRIX_SETTINGS[_iMode].Count)
        {
            TSMain.Instance.GotoGame(_iMode, _iLevel + 1);
        }
        else
        {
            TSMain.Instance.GotoLevelSelect(_iMode);
            if (_iMode == Settings.TEXT_DIFFICULTY.Length - 1)
                TSUIController.Instance.ShowConfirm(Settings.CONFIRM_TYPE_GOTOSTORE, "WantMore");
            else
                TSUIController.Instance.ShowConfirm(Settings.CONFIRM_TYPE_GOTOSTORE, "LikeUS");
        }

        TSUIController.Instance.HideWin();
    }

    //________________________________________________________________________________________________
    // Add stars to the win page 
    private void AddStars()
    {
        star2.transform.localScale = Vector3.zero;
        GameObject[] aStars = { star1, star2, star3 };

        for (int i = 0; i < 3; i++)
        {

            // Example: with 2 stars, star1 and star2 are shown and star3 is hidden.
            if (_iLevelStars > i)       // star = 1 -> First star ..., star = 2 -> ....
            {
                aStars[i].transform.localScale = Vector3.one;
            }
            else
            {
                aStars[i].transform.localScale = Vector3.zero;
            }

        }

    }


    //________________________________________________________________________________________________
    // Getters

    public int GetIMode()
    {
        return _iMode;
    }

    public int GetILevel()
    {
        return _iLevel;
    }
    //________________________________________________________________________________________________
    // Use this for initialization
    void Start()
    {
        int TotalScore = 0;
        // Modes 0 through 3 each add their last reached level minus one; for example, 5, 3, 1 and
        // 1 give 4 + 2 + 0 + 0 = 6.
        for (int i = 0; i < 4; i++ )
            TotalScore += TSMain.Instance.s_aLastLevel[i] - 1;

        NorvaZoUtils.Instance.ReportScoreImmediately(TotalScore);
    }

    //________________________________________________________________________________________________
    // Update is called once per frame
    void Update()
    {

    }
}
