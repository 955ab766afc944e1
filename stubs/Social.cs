// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms): calls go to
// the active platform (Google Play Games once activated). With none active, a plain local
// platform answers, which like the other refuses sign-in (no account here) and logs.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get
            {
                if (active == null)
                {
                    // Unity picks a default platform by build target (Game Center on iOS); here it
                    // is a Local until a platform is set.
                    active = new Local();
                }
                return active;
            }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    public interface ILocalUser
    {
        string userName { get; }
        string id { get; }
        bool underage { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    /// <summary>The default platform: no account, so sign-in and score reports fail; each call is logged
    /// under the platform's name.</summary>
    public class Local : ISocialPlatform
    {
        readonly LocalUser user;

        public Local()
        {
            user = new LocalUser(this);
        }

        protected virtual string PlatformName
        {
            get { return "Social"; }
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log(PlatformName + ": score " + score + " for board " + board + " not reported (not signed in)");
            if (callback != null) callback(false);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log(PlatformName + ": leaderboard UI requested (not signed in)");
        }

        class LocalUser : ILocalUser
        {
            readonly Local platform;

            public LocalUser(Local platform)
            {
                this.platform = platform;
            }

            public string userName { get { return string.Empty; } }
            public string id { get { return string.Empty; } }
            public bool underage { get { return false; } }
            public bool authenticated { get { return false; } }

            /// <summary>
            /// Unity's own Local platform accepts sign-in and calls back true; this one always
            /// calls back false, so authenticated stays false and each score report fails.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                Debug.Log(platform.PlatformName + ": sign-in refused (no account here)");
                if (callback != null) callback(false);
            }
        }
    }
}
