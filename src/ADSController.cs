/*
 * Wraps the Heyzap ad SDK for the game. Start starts the SDK and prefetches a rewarded video, and
 * the Show methods display interstitial, rewarded-video and bottom banner ads unless a no-ads
 * purchase flag is stored in PlayerPrefs. A completed rewarded video becomes a game reward through
 * TSMain or TSGame, picked by the type code the caller passed. isADSReady lets callers poll for a
 * rewarded video and starts a new fetch when none is loaded.
 */
using UnityEngine;
using Heyzap;

public class ADSController : MonoBehaviour
{
    /// <summary>
    /// Type codes callers pass to ShowVideoAds: 2 grants more time, 3 grants a hint, and any other
    /// value shows the video but grants nothing.
    /// </summary>
    int GET_TIME = 2;
    int GET_HINT = 3;
    public static ADSController s_instance;
    /// <summary>
    /// Lazy singleton: when s_instance is null, each read searches the scene and caches the result,
    /// which is null if no controller exists.
    /// </summary>
    public static ADSController Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<ADSController>();
            }
            return s_instance;
        }
    }
    public bool didGetBanner = false;

    public void ShowInterstitialAD()
    {
        if (!IsNoAdsInAppPurchased())
        {
            HZInterstitialAd.AdDisplayListener listener = delegate (string adState, string adTag)
            {
                if (adState.Equals("show"))
                {
                }
                if (adState.Equals("hide"))
                {

                }
                if (adState.Equals("click"))
                {

                }
                if (adState.Equals("failed"))
                {

                }
                if (adState.Equals("available"))
                {

                }
                if (adState.Equals("fetch_failed"))
                {

                }
                if (adState.Equals("audio_starting"))
                {

                }
                if (adState.Equals("audio_finished"))
                {

                }
            };
            HZInterstitialAd.Show();
        }
    }

    /// <summary>
    /// The reward is granted only inside the listener, on "incentivized_result_complete"; if no
    /// video is loaded, nothing is shown and no fetch is started here.
    /// </summary>
    public void ShowVideoAds(int whichType)
    {
        if (!IsNoAdsInAppPurchased())
        {
            HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag)
            {
                if (adState.Equals("incentivized_result_complete"))
                {

                    if (whichType == GET_HINT)
                    {
                        TSMain.Instance.AddHintCount(1);
                    }
                    else if (whichType == GET_TIME)
                    {
                        TSGame.Instance.GetMoreTime();
                    }
                }

                if (adState.Equals("incentivized_result_incomplete"))
                {

                }
            };

            HZIncentivizedAd.SetDisplayListener(listener);
            if (HZIncentivizedAd.IsAvailable())
            {
                HZIncentivizedAd.Show();
            }
        }
    }

    /// <summary>
    /// Returning false also starts a fetch so a later poll can succeed; each call made while
    /// nothing is available calls Fetch again.
    /// </summary>
    public bool isADSReady()
    {
        if (HZIncentivizedAd.IsAvailable())
            return true;
        else
        {
            HZIncentivizedAd.Fetch();
            return false;
        }
    }

    public void SetNoAds()
    {
        // Stored in PlayerPrefs so the purchase persists across sessions; IsNoAdsInAppPurchased
        // reads this key.
        PlayerPrefs.SetInt("NoAdsInAppBought", 1);
        DestoryAllAds();
    }
    
    public bool IsNoAdsInAppPurchased()
    {
        // GetInt returns 0 for a missing key, so a player who never bought reads as not purchased.
        if (PlayerPrefs.GetInt("NoAdsInAppBought") == 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// The banner is shown only without the purchase flag, but the display listener is registered
    /// in both cases.
    /// </summary>
    public void ShowBannerAds()
    {
        if (!IsNoAdsInAppPurchased())
        {
            HZBannerShowOptions options = new HZBannerShowOptions();
            options.Position = HZBannerShowOptions.POSITION_BOTTOM;
            HZBannerAd.ShowWithOptions(options);
        }

        HZBannerAd.AdDisplayListener listener = delegate (string adState, string adTag) {

            if (adState == "loaded")
            {
            }
            if (adState == "error")
            {

            }
            if (adState == "click")
            {

            }
        };

        HZBannerAd.SetDisplayListener(listener);
    }

    public void StartHeyzapAd()
    {
        // The SDK has to be started before fetching or showing; Start calls this once when the
        // component first runs.
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        HZIncentivizedAd.Fetch();
        didGetBanner = false;
    }


    public void DestoryAllAds()
    {
        HZBannerAd.Destroy();
    }

	// Use this for initialization
	void Start ()
    {
        StartHeyzapAd();

    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
