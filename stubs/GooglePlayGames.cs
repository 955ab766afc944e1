// Stand-in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi): a
// sign-in platform for Unity's Social API with no account here, so sign-in is refused, score
// reports fail and the leaderboard UI is only logged.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration has nothing to set up here.
            instance = new PlayGamesPlatform();
        }

        /// <summary>Makes this platform Social's active one.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        protected override string PlatformName
        {
            get { return "Play Games"; }
        }
    }
}
