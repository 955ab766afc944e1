/*
 * Runs one modal confirmation dialog that holds seven sub-panels, and ShowConfirmPanelContent
 * turns on exactly one of them from its Yes code. Enabling the object pops the shared bg in by
 * scaling it from zero to one. A button click goes through MoveOut to the AppearOut coroutine.
 * AppearOut shrinks bg back to zero and names the handler for that button as the tween's
 * completion callback. Each handler turns off the root Image, runs the answer's action on another
 * controller and then asks TSUIController to hide the dialog, which leaves bg at zero scale for
 * the next opening.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITSConfirmPanel : MonoBehaviour
{
    public Image bg;

    public GameObject exitGamePanel;

    public GameObject getHintPanel;

    public GameObject getTimeGamePanel;

    public GameObject useHintPanel;

    public GameObject gotoStorePanel;

    public GameObject followFbPanel;

    public GameObject buyHintIapPanel;

    public Text GSText;

    public Text centerText;

    public Button yesBtn;

    public Button noBtn;

    private Vector3 bgStartPos;

    public Text gtcenterText;

    public Button gtyesBtn;

    public Button gtnoBtn;

    // GetHint Btn 

    public Text ghcenterText;

    public Button ghyesBtn;

    public Button ghnoBtn;

    // UseHint Btn

    public Button uhyesBtn;

    public Button uhnoBtn;

    /// <summary>
    /// Chosen in ShowConfirmPanelContent from the text key: 1 for "LikeUS", 2 for "WantMore",
    /// 0 for an empty key. AppearOut reads it to pick the Yes action of the store panel.
    /// </summary>
    private int storeOpenType = 0;
    /// <summary>
    /// Button codes: each Yes code is a small positive number and its No code is the same number
    /// negated, for example 2 and -2 for the get-time dialog. ShowConfirmPanelContent takes only
    /// the Yes codes. AppearOut receives either sign, as a decimal string, from the click handlers.
    /// </summary>
    private const int GT_NO_BTN = -2;
    private const int GH_NO_BTN = -3;
    private const int EG_NO_BTN = -4;
    private const int UH_NO_BTN = -5;
    private const int GS_NO_BTN = -6;
    private const int FF_NO_BTN = -7;
    private const int BH_NO_BTN = -8;
    private const int GT_YES_BTN = 2;
    private const int GH_YES_BTN = 3;
    private const int EG_YES_BTN = 4;
    private const int UH_YES_BTN = 5;
    private const int GS_YES_BTN = 6;
    private const int FF_YES_BTN = 7;
    private const int BH_YES_BTN = 8;

    private bool isFirst = true;

    public static UITSConfirmPanel s_instance;

    /// <summary>
    /// Returns the cached instance. It looks the instance up in the scene with FindObjectOfType on
    /// first use, or after the cached object has been destroyed. If none is present it returns
    /// null, and the next access searches again.
    /// </summary>
    public static UITSConfirmPanel Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<UITSConfirmPanel>();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Each case turns one sub-panel on and the other six off, so only one question shows at a
    /// time. A confirmType that matches no Yes code leaves every sub-panel as it was. textKey is
    /// read only in the store case.
    /// </summary>
    public void ShowConfirmPanelContent(int confirmType, string textKey = "")
    {        
        switch (confirmType)
        {
            case GT_YES_BTN:
                getTimeGamePanel.SetActive(true);
                getHintPanel.SetActive(false);
                exitGamePanel.SetActive(false);
                useHintPanel.SetActive(false);
                gotoStorePanel.SetActive(false);
                followFbPanel.SetActive(false);
                buyHintIapPanel.SetActive(false);
                break;
            case GH_YES_BTN:
                getTimeGamePanel.SetActive(false);
                getHintPanel.SetActive(true);
                exitGamePanel.SetActive(false);
                useHintPanel.SetActive(false);
                gotoStorePanel.SetActive(false);
                followFbPanel.SetActive(false);
                buyHintIapPanel.SetActive(false);
                break;
            case EG_YES_BTN:
                getTimeGamePanel.SetActive(false);
                getHintPanel.SetActive(false);
                exitGamePanel.SetActive(true);
                useHintPanel.SetActive(false);
                gotoStorePanel.SetActive(false);
                followFbPanel.SetActive(false);
                buyHintIapPanel.SetActive(false);
                break;
            case UH_YES_BTN:
                getTimeGamePanel.SetActive(false);
                getHintPanel.SetActive(false);
                exitGamePanel.SetActive(false);
                useHintPanel.SetActive(true);
                gotoStorePanel.SetActive(false);
                followFbPanel.SetActive(false);
                buyHintIapPanel.SetActive(false);
                break;
            case GS_YES_BTN:
                getTimeGamePanel.SetActive(false);
                getHintPanel.SetActive(false);
                exitGamePanel.SetActive(false);
                useHintPanel.SetActive(false);
                gotoStorePanel.SetActive(true);
                followFbPanel.SetActive(false);
                buyHintIapPanel.SetActive(false);
                // An empty key is the theme button's call: type 0 and the theme question's own text.
                if (textKey != string.Empty)
                {
                    // A non-empty key other than these two still sets the text, but leaves
                    // storeOpenType at the value from the previous call.
                    if (textKey == "LikeUS")
                    {
                        storeOpenType = 1;
                    }
                    else if (textKey == "WantMore")
                    {
                        storeOpenType = 2;
                    }
                    // The text is set now, and the same key is given to the UILocalization
                    // component, so both name the same localized entry.
                    GSText.text = LocalizationService.Instance.GetTextByKey(textKey);
                    GSText.GetComponent<SunCubeStudio.Localization.UILocalization>().Key = textKey;
                }
                else
                {
                    storeOpenType = 0;
                    GSText.text = LocalizationService.Instance.GetTextByKey("GoToStore");
                    GSText.GetComponent<SunCubeStudio.Localization.UILocalization>().Key = "GoToStore";
                }
                break;
            case FF_YES_BTN:
                getTimeGamePanel.SetActive(false);
                getHintPanel.SetActive(false);
                exitGamePanel.SetActive(false);
                useHintPanel.SetActive(false);
                gotoStorePanel.SetActive(false);
                followFbPanel.SetActive(true);
                buyHintIapPanel.SetActive(false);
                break;
            case BH_YES_BTN:
                getTimeGamePanel.SetActive(false);
                getHintPanel.SetActive(false);
                exitGamePanel.SetActive(false);
                useHintPanel.SetActive(false);
                gotoStorePanel.SetActive(false);
                followFbPanel.SetActive(false);
                buyHintIapPanel.SetActive(true);
                break;
        }
    }

    void OnEnable()
    {
        // Runs on every activation, so each reopening of the dialog plays the pop-in again.
        StartCoroutine(AppearIn());
    }

    IEnumerator AppearIn()
    {
        // The root Image is turned on before the animation, and every close handler turns it off.
        gameObject.GetComponent<Image>().enabled = true;
        // Yielding a non-null value such as 1 resumes the coroutine on the next frame, so the
        // scale tween starts one frame after the dialog becomes active.
        yield return 1;
        // bg grows to full size in 0.2 seconds, starting from the zero scale set in Awake or left
        // by the last close.
        iTween.ScaleTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeInExpo, "scale", Vector3.one, "time", 0.2f));
    }

    /// <summary>
    /// Completion callback for every No button: it closes the dialog with no further action.
    /// </summary>
    void AppearOutOver()
    {
        // Ends any coroutine of this component that is still running before the dialog is hidden.
        StopAllCoroutines();

        gameObject.GetComponent<Image>().enabled = false;
        TSUIController.Instance.HideConfirm();
    }

    private void GTNoBtnOver()
    {
        StopAllCoroutines();
        gameObject.GetComponent<Image>().enabled = false;
        // Declining the get-time offer ends the game before the dialog is hidden.
        TSGame.Instance.gameOver();      
        TSUIController.Instance.HideConfirm();
    }

    private void GTYesBtnOver()
    {
        StopAllCoroutines();
        gameObject.GetComponent<Image>().enabled = false;
        // The dialog's code is passed on to the ad controller as the reward to grant.
        ADSController.Instance.ShowVideoAds(GT_YES_BTN);
        TSUIController.Instance.HideConfirm();
    }

    private void EGYesBtnOver()
    {
        StopAllCoroutines();
        gameObject.GetComponent<Image>().enabled = false;
        // Leaving the game goes to the menu first, then hides the dialog.
        TSMain.Instance.GotoMenu();
        TSUIController.Instance.HideConfirm();
    }

    private void GHYesBtnOver()
    {
        StopAllCoroutines();
        gameObject.GetComponent<Image>().enabled = false;
		ADSController.Instance.ShowVideoAds(GH_YES_BTN);
        // The get-hint button is hidden in the same frame as the ad request.
        TSGame.Instance.HideGetHintBtn();
        TSUIController.Instance.HideConfirm();
    }

    private void UHYesBtnOver()
    {
        StopAllCoroutines();
        gameObject.GetComponent<Image>().enabled = false;
        // Confirming the hint use calls TSGame's HintBtnClick, then hides the dialog.
        TSGame.Instance.HintBtnClick();
        TSUIController.Instance.HideConfirm();
    }

    private void GSYesBtnOver()
    {
        StopAllCoroutines();
        gameObject.GetComponent<Image>().enabled = false;
        // Accepting the store question from the theme button rates the app, changes the theme and
        // stores 1 under IsGoToStore. FFYesBtnOver writes the same key after opening the page.
        NorvaZoUtils.Instance.Rate();
        TSMain.Instance.ChangeTheme();
        PlayerPrefs.SetInt("IsGoToStore", 1);
        TSUIController.Instance.HideConfirm();
    }

    private void GSYesBtnOverLikeUS()
    {
        StopAllCoroutines();
        gameObject.GetComponent<Image>().enabled = false;
        // Reached for both storeOpenType 1 and 2. Only the rating call runs here, with no theme
        // change and no PlayerPrefs write.
        NorvaZoUtils.Instance.Rate();
        TSUIController.Instance.HideConfirm();
    }

    private void GSYesBtnOverWantMore()
    {
        StopAllCoroutines();
        gameObject.GetComponent<Image>().enabled = false;
        NorvaZoUtils.Instance.Rate();
        TSUIController.Instance.HideConfirm();
    }

    private void FFYesBtnOver()
    {
        StopAllCoroutines();
        gameObject.GetComponent<Image>().enabled = false;
        NorvaZoUtils.Instance.OpenNorvaZoFacebookPage();
        TSMain.Instance.ChangeTheme();
        PlayerPrefs.SetInt("IsGoToStore", 1);
        TSUIController.Instance.HideConfirm();
    }

    private void BHYesBtnOver()
    {
        StopAllCoroutines();
        gameObject.GetComponent<Image>().enabled = false;
        // Starts the purchase for the product id buyhints, then hides the dialog.
        IAPController.Instance.Purchase("buyhints");
        TSUIController.Instance.HideConfirm();
    }

    /// <summary>
    /// Closes the dialog for the click code in param. Every case runs the same 0.2 second
    /// easeOutExpo shrink of bg to zero, and only the oncomplete name differs. iTween calls that
    /// method on this gameObject when the shrink ends, so the action runs after the dialog has
    /// visibly closed.
    /// </summary>
    IEnumerator AppearOut(string param)
    {
        // param comes from a constant's ToString, for example "-4" from EGNoBtnClick. int.Parse
        // throws on text that is not an integer. A code with no case starts no tween, so the
        // dialog stays open.
        int btnType = int.Parse(param);
        switch (btnType)
        {
            case GT_YES_BTN:
                iTween.ScaleTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "scale", Vector3.zero,
                    "time", 0.2f
                    , "oncompletetarget", gameObject
                    , "oncomplete", "GTYesBtnOver"
                ));
                break;
            case GT_NO_BTN:
                iTween.ScaleTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "scale", Vector3.zero,
                    "time", 0.2f
                    , "oncompletetarget", gameObject
                    , "oncomplete", "GTNoBtnOver"
                ));
                break;

            case GH_YES_BTN:
                iTween.ScaleTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "scale", Vector3.zero,
                    "time", 0.2f
                    , "oncompletetarget", gameObject
                    , "oncomplete", "GHYesBtnOver"
                ));
                break;
            case GH_NO_BTN:
                iTween.ScaleTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "scale", Vector3.zero,
                    "time", 0.2f
                    , "oncompletetarget", gameObject
                    , "oncomplete", "AppearOutOver"
                ));
                break;

            case EG_YES_BTN:
                iTween.ScaleTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "scale", Vector3.zero,
                    "time", 0.2f
                    , "oncompletetarget", gameObject
                    , "oncomplete", "EGYesBtnOver"
                ));
                break;
            case EG_NO_BTN:
                iTween.ScaleTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "scale", Vector3.zero,
                    "time", 0.2f
                    , "oncompletetarget", gameObject
                    , "oncomplete", "AppearOutOver"
                ));
                break;

            case UH_YES_BTN:
                iTween.ScaleTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "scale", Vector3.zero,
                    "time", 0.2f
                    , "oncompletetarget", gameObject
                    , "oncomplete", "UHYesBtnOver"
                ));
                break;
            case UH_NO_BTN:
                iTween.ScaleTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "scale", Vector3.zero,
                    "time", 0.2f
                    , "oncompletetarget", gameObject
                    , "oncomplete", "AppearOutOver"
                ));
                break;

            case GS_YES_BTN:
                // Picks the Yes action from the key shown last: 0 gets the full theme-store
                // handler, and 1 or 2 get only the rating handler. Any other value starts no
                // tween.
                if (storeOpenType == 0)
                {
                    iTween.ScaleTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "scale", Vector3.zero,
                        "time", 0.2f
                        , "oncompletetarget", gameObject
                        , "oncomplete", "GSYesBtnOver"
                    ));
                }
                else if (storeOpenType == 1 || storeOpenType == 2)
                {
                    iTween.ScaleTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "scale", Vector3.zero,
                        "time", 0.2f
                        , "oncompletetarget", gameObject
                        , "oncomplete", "GSYesBtnOverLikeUS"
                    ));
                }
                break;
            case GS_NO_BTN:
                iTween.ScaleTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "scale", Vector3.zero,
                    "time", 0.2f
                    , "oncompletetarget", gameObject
                    , "oncomplete", "AppearOutOver"
                ));
                break;

            case FF_YES_BTN:
                iTween.ScaleTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "scale", Vector3.zero,
                    "time", 0.2f
                    , "oncompletetarget", gameObject
                    , "oncomplete", "FFYesBtnOver"
                ));
                break;
            case FF_NO_BTN:
                iTween.ScaleTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "scale", Vector3.zero,
                    "time", 0.2f
                    , "oncompletetarget", gameObject
                    , "oncomplete", "AppearOutOver"
                ));
                break;

            case BH_YES_BTN:
                iTween.ScaleTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "scale", Vector3.zero,
                    "time", 0.2f
                    , "oncompletetarget", gameObject
                    , "oncomplete", "BHYesBtnOver"
                ));
                break;
            case BH_NO_BTN:
                iTween.ScaleTo(bg.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutExpo, "scale", Vector3.zero,
                    "time", 0.2f
                    , "oncompletetarget", gameObject
                    , "oncomplete", "AppearOutOver"
                ));
                break;
        }
        // The tween runs on its own; this one-frame wait only ends the coroutine.
        yield return 1;
    }

    void InitPos()
    {
        // bg starts at zero scale so that the first AppearIn grows it from nothing.
        bg.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Entry point for every click handler: it plays the click sound, then starts AppearOut by
    /// name, the StartCoroutine overload that passes one argument.
    /// </summary>
    public void MoveOut(string param)
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
        StartCoroutine("AppearOut", param);
    }

    void Awake()
    {
        InitPos();

    }

    // Use this for initialization
    void Start()
    {
        isFirst = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Click handlers wired to the buttons. Each sends its fixed code into MoveOut, positive for
    /// Yes and negative for No.
    /// </summary>
    public void GTYesBtnClick()
    {
        MoveOut(GT_YES_BTN.ToString());
    }

    public void GTNoBtnClick()
    {
        MoveOut(GT_NO_BTN.ToString());
    }

    public void GHYesBtnClick()
    {
        MoveOut(GH_YES_BTN.ToString());
    }

    public void GHNoBtnClick()
    {
        MoveOut(GH_NO_BTN.ToString());
    }

    public void EGYesBtnClick()
    {
        MoveOut(EG_YES_BTN.ToString());
    }

    public void EGNoBtnClick()
    {
        MoveOut(EG_NO_BTN.ToString());
    }

    public void UHYesBtnClick()
    {
        MoveOut(UH_YES_BTN.ToString());
    }

    public void UHNoBtnClick()
    {
        MoveOut(UH_NO_BTN.ToString());
    }

    public void GSYesBtnClick()
    {
        MoveOut(GS_YES_BTN.ToString());
    }

    public void GSNoBtnClick()
    {
        MoveOut(GS_NO_BTN.ToString());
    }

    public void FFYesBtnClick()
    {
        MoveOut(FF_YES_BTN.ToString());
    }

    public void FFNoBtnClick()
    {
        MoveOut(FF_NO_BTN.ToString());
    }

    public void BHYesBtnClick()
    {
        MoveOut(BH_YES_BTN.ToString());
    }

    public void BHNoBtnClick()
    {
        MoveOut(BH_NO_BTN.ToString());
    }
}
