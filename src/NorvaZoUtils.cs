/*
 * Wraps the game's platform services in one scene singleton: store links, the leaderboard,
 * sign-in, sharing and the back-key quit. Each public entry point branches on isAmazon. On that
 * path, features with no counterpart instead show comingText for one second through the
 * FadeTextInAndOut coroutine. Start must run first, because it finds the NativeShare component
 * that Share uses and activates Google Play Games so the Social calls reach it. The score and
 * sign-in callbacks are built once and kept in static fields that every call shares.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class NorvaZoUtils : MonoBehaviour {
    public static NorvaZoUtils s_instance;
    public bool isAmazon;

    private NativeShare nativeShare;

    public static string leaderboardID = "LEADERBOARD_ID_PLACEHOLDER";
    public string PACKAGE_NAME = string.Empty;
    public string APPLE_ID = string.Empty;
    public string APP_NAME = string.Empty;
    
    public GameObject comingText;

    /// <summary>
    /// These callbacks are created on first use and reused by later calls, because the fields are
    /// static and outlive any one instance.
    /// </summary>
    private static Action<bool> reportscoreAction = null;
    private static Action<bool> authAction = null;
    private static Action<bool> restoreAction = null;
    private static Action<bool> extraActionOne = null;
    private static Action<bool> extraActionTwo = null;
    //________________________________________________________________________________________________
    // Getters
    public static NorvaZoUtils Instance
    {
        // Looks the component up in the scene the first time and caches it; returns null while the
        // scene holds none.
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<NorvaZoUtils>();
            }

            return s_instance;
        }
    }
    public void BuyItemDelegate()
    {
        if (!isAmazon)
        {
            // Opens the confirm panel with the hint-purchase type; TSUIController.ShowConfirm also
            // stops the game countdown until the panel is hidden.
            TSUIController.Instance.ShowConfirm(Settings.CONFIRM_TYPE_BUYHINTIAP, string.Empty);
        }
        else
        {
            // Stopping first keeps only one coroutine showing the text.
            StopCoroutine("FadeTextInAndOut");
            // The coroutine is started by name because StopCoroutine with a string only stops
            // coroutines that were started by that string.
            StartCoroutine("FadeTextInAndOut");            
        }
    }

    //________________________________________________________________________________________________
    //ShowLeaderBoard
    public void ShowLeaderBoard()
    {
        if (!isAmazon)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            StopCoroutine("FadeTextInAndOut");
            StartCoroutine("FadeTextInAndOut");          
        }
    }

    // Show the "Function Coming Soon!" text for one second.
    IEnumerator FadeTextInAndOut()
    {
        // Scale one shows the text and scale zero hides it, so the object stays active the whole
        // time.
        comingText.transform.localScale = Vector3.one;
        yield return new WaitForSeconds(1);
        comingText.transform.localScale = Vector3.zero;
    }

    //________________________________________________________________________________________________
    // Rate function
    public void Rate()
    {
        if (!isAmazon)
        {
            // The market: and amzn: schemes hand the link to the installed store app, which opens
            // the listing for PACKAGE_NAME.
            Application.OpenURL("market://details?id=" + PACKAGE_NAME);
        }
        else
        {
            Application.OpenURL("amzn://apps/android?p=" + PACKAGE_NAME);
        }
    }
    
    //________________________________________________________________________________________________
    // More games function
    public void MoreGame()
    {
        if (!isAmazon)
        {
            Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID_PLACEHOLDER");
        }
        else
        {
            StopCoroutine("FadeTextInAndOut");
            StartCoroutine("FadeTextInAndOut");            
        }
    }

    IEnumerator OpenFacebookPage()
    {        
        Application.OpenURL("fb://page/PAGE_ID_PLACEHOLDER");
        yield return new WaitForSeconds(1);
    }
    public void OpenNorvaZoFacebookPage()
    {
        StartCoroutine(OpenFacebookPage());
    }
    //________________________________________________________________________________________________
    public void ReportScoreImmediately(long bestscore)
    {
        if (reportscoreAction == null)
        {
            // The score callback ignores its success flag, so a failed report leaves no trace.
            reportscoreAction = (bool success) =>
            {
            };
        }

        if (!isAmazon)
        {
            // On the isAmazon path no score is reported at all.
            Social.ReportScore(bestscore, leaderboardID, reportscoreAction);
        }
    }
    
    //________________________________________________________________________________________________
    // Login into Google G+ account
    public void SocialLogin()
    {
        if (authAction == null)
        {
            authAction = (bool success) =>
            {
                if (success)
                {
                    // On success this logs the local user's name, id and underage flag, and on
                    // failure it logs a fixed message; no state changes either way.
                    string msg = " Username: " + Social.localUser.userName + "\nUser ID: " + Social.localUser.id + "\nIsUnderage: " + Social.localUser.underage;
                    print(msg);
                }
                else
                {
                    print("Authenticate failed! ");
                }
            };
        }
        if (!isAmazon)
        {
            // As with score reporting, the isAmazon path skips authentication.
            Social.localUser.Authenticate(authAction);
        }
    }

    //________________________________________________________________________________________________
    // Share function
    public void Share()
    {
        // The best score comes from the "lights_total_score" preference, which is 0 if it was
        // never saved.
        int bestscore = PlayerPrefs.GetInt("lights_total_score");
        string appUrl = string.Empty;

        if (!isAmazon)
        {
            appUrl = "https://play.google.com/store/apps/details?id=" + PACKAGE_NAME;
        }
        else
        {
            appUrl = "http://www.amazon.com/gp/mas/dl/android?p=" + PACKAGE_NAME;
        }
        string msg = "Playing " + APP_NAME + ". It is interesting. My best score is " + bestscore + ". Can you beat my score? Get " + APP_NAME + " here " + appUrl;
        
        nativeShare.ShareScreenshotWithText(msg, APP_NAME + ".png");
    }

    //________________________________________________________________________________________________
    // Use this for initialization
    void Start()
    {
        nativeShare = FindObjectOfType<NativeShare>(); 
        // Uses the default client configuration; Activate then makes Play Games the Social.Active
        // platform that ShowLeaderboardUI, ReportScore and Authenticate all go through.
        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
    }

    //________________________________________________________________________________________________
    // Update is called once per frame
    void Update()
    {
        // On Android the back button arrives as Escape, so pressing it quits the app from any
        // screen.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

}
