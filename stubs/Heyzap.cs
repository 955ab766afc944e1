// Stand-in for the Heyzap ads SDK (namespace Heyzap): no ad network here. Each call logs what it
// would show; a fetched rewarded video plays at once and reports itself watched to the end.
using UnityEngine;

namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int options)
        {
            Debug.Log("Heyzap: started for publisher " + publisherId);
        }
    }

    public class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        const string Tag = "default";
        static AdDisplayListener listener;
        static bool available;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        /// <summary>
        /// The real SDK fetches over the network and reports later; here the fetch succeeds at once
        /// and the listener hears "available" before Fetch returns.
        /// </summary>
        public static void Fetch()
        {
            available = true;
            Debug.Log("Heyzap: rewarded video fetched");
            Notify("available");
        }

        public static bool IsAvailable()
        {
            return available;
        }

        /// <summary>Plays the video: "show", then "incentivized_result_complete". The SDK fetches the next one, so one stays available.</summary>
        public static void Show()
        {
            if (!available)
            {
                Debug.Log("Heyzap: no rewarded video to show");
                Notify("failed");
                return;
            }
            Debug.Log("Heyzap: rewarded video shown");
            Notify("show");
            Notify("incentivized_result_complete");
        }

        static void Notify(string state)
        {
            if (listener != null)
            {
                listener(state, Tag);
            }
        }
    }

    public class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        public static void Show()
        {
            // Only logged: no ad is shown and no listener is told, while the real SDK shows a
            // full-screen ad.
            Debug.Log("Heyzap: interstitial ad shown");
        }
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";

        public string Position = POSITION_BOTTOM;
    }

    public class HZBannerAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            Debug.Log("Heyzap: banner ad shown at the " + options.Position);
            if (listener != null)
            {
                listener("loaded", "default");
            }
        }

        public static void Destroy()
        {
            Debug.Log("Heyzap: banner ad removed");
        }
    }
}
