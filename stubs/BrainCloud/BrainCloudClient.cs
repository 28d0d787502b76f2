// Stand-in for the brainCloud client SDK: the calls the game's ServerManager makes, answered by the
// in-process server stand-in (BrainCloudServer). No network. Not brainCloud's code or API surface.
using System;
using UnityEngine;

namespace BrainCloud
{
    /// <summary>Called with the JSON envelope {"status":200,"data":...} of a successful call.</summary>
    public delegate void SuccessCallback(string jsonResponse, object cbObject);

    /// <summary>Called with the status, the reason code and the JSON error envelope of a failed call.</summary>
    public delegate void FailureCallback(int status, int reasonCode, string jsonError, object cbObject);

    /// <summary>HTTP-like status codes of the answers.</summary>
    public static class StatusCodes
    {
        public const int OK = 200;
        public const int BAD_REQUEST = 400;
        public const int FORBIDDEN = 403;
        public const int NOT_FOUND = 404;
    }

    /// <summary>Reason codes the game tells apart (and the few the stand-in gives otherwise).</summary>
    public static class ReasonCodes
    {
        public const int NO_SESSION = 40304;
        public const int GAME_VERSION_NOT_SUPPORTED = 40322;
        public const int DISABLED_GAME = 40330;
        public const int INVALID_REQUEST = 40001;
        public const int SCRIPT_NOT_FOUND = 40420;
        public const int MISSING_IDENTITY = 40206;
    }

    /// <summary>The identity kinds a profile can be reached by.</summary>
    public static class AuthenticationType
    {
        public const string Anonymous = "Anonymous";
        public const string Facebook = "Facebook";
        public const string Google = "Google";
        public const string GameCenter = "GameCenter";
    }

    /// <summary>
    /// One player's connection to the server. Every call answers through its callbacks before it
    /// returns. The anonymous id is kept in PlayerPrefs, so a restarted game signs in to the same
    /// profile.
    /// </summary>
    public class BrainCloudClient
    {
        public const string AnonymousIdKey = "brainCloud.anonymousId";

        private readonly BrainCloudServer _server;

        /// <summary>Connects to BrainCloudServer.Instance.</summary>
        public BrainCloudClient() : this(null)
        {
        }

        /// <summary>Connects to the given server (null: BrainCloudServer.Instance).</summary>
        public BrainCloudClient(BrainCloudServer server)
        {
            _server = server;
        }

        public BrainCloudServer Server
        {
            get { return _server ?? BrainCloudServer.Instance; }
        }

        public string AppId { get; private set; }

        public string AppVersion { get; private set; }

        public bool IsInitialized { get; private set; }

        public string ProfileId { get; private set; }

        public string SessionId { get; private set; }

        public bool Authenticated
        {
            get { return SessionId != null; }
        }

        public void Initialize(string appId, string appVersion)
        {
            AppId = appId;
            AppVersion = appVersion;
            IsInitialized = true;
        }

        /// <summary>Signs in with the anonymous id of this device, creating the profile the first time.</summary>
        public void AuthenticateAnonymous(SuccessCallback success, FailureCallback failure, object cbObject = null)
        {
            string anonymousId = PlayerPrefs.GetString(AnonymousIdKey);
            if (string.IsNullOrEmpty(anonymousId))
            {
                anonymousId = Guid.NewGuid().ToString();
                PlayerPrefs.SetString(AnonymousIdKey, anonymousId);
            }
            Authenticate(AuthenticationType.Anonymous, anonymousId, null, success, failure, cbObject);
        }

        /// <summary>Signs in with an external identity (AuthenticationType), creating the profile the first time.</summary>
        public void AuthenticateExternal(string authenticationType, string externalId, string token, SuccessCallback success, FailureCallback failure, object cbObject = null)
        {
            Authenticate(authenticationType, externalId, token, success, failure, cbObject);
        }

        public void AttachIdentity(string authenticationType, string externalId, string token, SuccessCallback success, FailureCallback failure, object cbObject = null)
        {
            Answer(Server.AttachIdentity(SessionId, authenticationType, externalId, token), success, failure, cbObject);
        }

        public void DetachIdentity(string authenticationType, string externalId, SuccessCallback success, FailureCallback failure, object cbObject = null)
        {
            Answer(Server.DetachIdentity(SessionId, authenticationType, externalId), success, failure, cbObject);
        }

        /// <summary>Runs a named server script with the JSON script data; data of the answer is {"response":...,"success":true}.</summary>
        public void RunScript(string scriptName, string jsonScriptData, SuccessCallback success, FailureCallback failure, object cbObject = null)
        {
            Answer(Server.RunScript(SessionId, scriptName, jsonScriptData), success, failure, cbObject);
        }

        public void Heartbeat(SuccessCallback success, FailureCallback failure, object cbObject = null)
        {
            Answer(Server.Heartbeat(SessionId), success, failure, cbObject);
        }

        public void RegisterPushNotificationDeviceToken(string platform, string token, SuccessCallback success, FailureCallback failure, object cbObject = null)
        {
            Answer(Server.RegisterPushNotificationDeviceToken(SessionId, platform, token), success, failure, cbObject);
        }

        /// <summary>Ends the session; the anonymous id stays.</summary>
        public void Logout()
        {
            Server.Logout(SessionId);
            SessionId = null;
            ProfileId = null;
        }

        private void Authenticate(string authenticationType, string externalId, string token, SuccessCallback success, FailureCallback failure, object cbObject)
        {
            BrainCloudServer.Reply reply = Server.Authenticate(AppVersion, authenticationType, externalId, token);
            if (reply.Status == StatusCodes.OK)
            {
                SessionId = reply.SessionId;
                ProfileId = reply.ProfileId;
            }
            Answer(reply, success, failure, cbObject);
        }

        private static void Answer(BrainCloudServer.Reply reply, SuccessCallback success, FailureCallback failure, object cbObject)
        {
            if (reply.Status == StatusCodes.OK)
            {
                if (success != null) success(reply.Json, cbObject);
            }
            else if (failure != null)
            {
                failure(reply.Status, reply.ReasonCode, reply.Json, cbObject);
            }
        }
    }
}
