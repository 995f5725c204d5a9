// Stand-in for the sign-in service behind UnityEngine.Social (UnityEngine.SocialPlatforms): Authenticate
// signs in a local user of this machine and reports success a frame later; the leaderboard prints a line.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        internal static LocalUser user = new LocalUser();
        public static ILocalUser localUser => user;
        public static void ShowLeaderboardUI() => Console.WriteLine("[phone] leaderboard opened");

        internal sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName => authenticated ? Environment.UserName : "";
            public string id => authenticated ? "local-" + Environment.UserName : "";

            public void Authenticate(Action<bool> callback) => Engine.Later(() =>
            {
                authenticated = true;
                // Sign-in never fails here, whereas the platform service can call back with false,
                // for example when the player declines.
                callback(true);
            });
        }
    }

    internal static class Services
    {
        internal static void Reset()
        {
            Social.user = new Social.LocalUser();
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
            Purchasing.UnityPurchasing.payments = false;
        }
    }
}
