// Stand-in for the Fyber Unity plugin (FyberPlugin): no ad network is reached. Every request finds
// an ad (FyberCallback.AdAvailable is raised at once), and starting an ad raises AdStarted and then
// AdFinished with the message "CLOSE_FINISHED", as for a rewarded video watched to the end.
using System;

namespace FyberPlugin
{
    public enum AdFormat
    {
        UNKNOWN,
        INTERSTITIAL,
        REWARDED_VIDEO,
    }

    public class RequestError
    {
        public RequestError(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }

    public class AdResult
    {
        public AdResult(AdFormat adFormat, string message)
        {
            AdFormat = adFormat;
            Message = message;
        }

        public AdFormat AdFormat { get; private set; }

        public string Message { get; private set; }
    }

    public class Ad
    {
        /// <summary>The message of a rewarded video (or interstitial) shown through to its end.</summary>
        public const string FinishedMessage = "CLOSE_FINISHED";

        public Ad(AdFormat adFormat)
        {
            AdFormat = adFormat;
        }

        public AdFormat AdFormat { get; private set; }

        public void Start()
        {
            FyberCallback.RaiseAdStarted(this);
            FyberCallback.RaiseAdFinished(new AdResult(AdFormat, FinishedMessage));
        }
    }

    /// <summary>The SDK's static events; the game subscribes before Fyber.Start.</summary>
    public static class FyberCallback
    {
        public static event Action<string> NativeError;

        public static event Action<Ad> AdAvailable;

        public static event Action<AdFormat> AdNotAvailable;

        public static event Action<RequestError> RequestFail;

        public static event Action<Ad> AdStarted;

        public static event Action<AdResult> AdFinished;

        internal static void RaiseAdAvailable(Ad ad)
        {
            var handler = AdAvailable;
            if (handler != null)
            {
                handler(ad);
            }
        }

        internal static void RaiseAdStarted(Ad ad)
        {
            var handler = AdStarted;
            if (handler != null)
            {
                handler(ad);
            }
        }

        internal static void RaiseAdFinished(AdResult result)
        {
            var handler = AdFinished;
            if (handler != null)
            {
                handler(result);
            }
        }
    }

    /// <summary>What Fyber.With(..)...Start() returns.</summary>
    public class Settings
    {
        internal Settings(string appId, string securityToken, string userId)
        {
            AppId = appId;
            SecurityToken = securityToken;
            UserId = userId;
        }

        public string AppId { get; private set; }

        public string SecurityToken { get; private set; }

        public string UserId { get; private set; }
    }

    public class Fyber
    {
        private readonly string _appId;
        private string _securityToken;
        private string _userId;

        private Fyber(string appId)
        {
            _appId = appId;
        }

        public static Fyber With(string appId)
        {
            return new Fyber(appId);
        }

        public Fyber WithSecurityToken(string securityToken)
        {
            _securityToken = securityToken;
            return this;
        }

        public Fyber WithUserId(string userId)
        {
            _userId = userId;
            return this;
        }

        public Settings Start()
        {
            return new Settings(_appId, _securityToken, _userId);
        }
    }

    public class InterstitialRequester
    {
        private InterstitialRequester()
        {
        }

        public static InterstitialRequester Create()
        {
            return new InterstitialRequester();
        }

        /// <summary>An interstitial is always available: AdAvailable is raised before this returns.</summary>
        public void Request()
        {
            FyberCallback.RaiseAdAvailable(new Ad(AdFormat.INTERSTITIAL));
        }
    }

    public class RewardedVideoRequester
    {
        private RewardedVideoRequester()
        {
        }

        public static RewardedVideoRequester Create()
        {
            return new RewardedVideoRequester();
        }

        /// <summary>A rewarded video is always available: AdAvailable is raised before this returns.</summary>
        public void Request()
        {
            FyberCallback.RaiseAdAvailable(new Ad(AdFormat.REWARDED_VIDEO));
        }
    }
}
