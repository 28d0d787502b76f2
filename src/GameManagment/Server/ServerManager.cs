/*
 * Talks to the game's brainCloud backend for the player. Every sign-in passes through the private
 * Authenticate, which starts the client if needed and remembers its parameters for ReAuthenticate.
 * On success it replaces Data and LanguageCode before raising OnAuthenticate. Game requests pass
 * through Run, which serializes the request, runs the server script and unwraps the reply into a
 * ServerResponse for a per-request callback; most of these callbacks raise the matching event
 * through the event raiser. Google and Game Center identities are attached directly on the client,
 * Facebook's through a script, and all three detach directly.
 */
using System;
using System.Text;
using BrainCloud;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.GameManagment.Server.Leaderboards;
using UnityEngine;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// IServerManager over the brainCloud client: sign-in goes through the client's authentication
    /// calls, every game request runs the server script of the same name with the request as its
    /// JSON data, and the script's response is raised through the matching On... event.
    /// </summary>
    public class ServerManager : IServerManager
    {
        /// <summary>
        /// Passed to the client's Initialize along with the running build's version.
        /// </summary>
        public const string AppId = "passage";

        private readonly ISerializer _serializer;
        private readonly IEventRaiser _eventRaiser;
        private readonly BrainCloudClient _client;

        /// <summary>
        /// Parameters of the latest sign-in attempt, read only by ReAuthenticate. All three are
        /// null before the first attempt.
        /// </summary>
        private string _lastAuthenticationType;
        private string _lastExternalId;
        private string _lastToken;

        public ServerManager(ISerializer serializer, IEventRaiser eventRaiser)
            : this(serializer, eventRaiser, new BrainCloudClient())
        {
        }

        /// <summary>
        /// The client can be supplied from outside; the first constructor builds its own.
        /// </summary>
        public ServerManager(ISerializer serializer, IEventRaiser eventRaiser, BrainCloudClient client)
        {
            _serializer = serializer;
            _eventRaiser = eventRaiser;
            _client = client;
            // Data starts as an empty ServerInfo, so readers get blank fields rather than null
            // before a sign-in. Each successful sign-in replaces the whole object.
            Data = new ServerInfo();
        }

        public ServerInfo Data { get; private set; }

        public bool IsAuthenticated
        {
            get { return _client.Authenticated; }
        }

        /// <summary>
        /// Null until a sign-in succeeds.
        /// </summary>
        public string LanguageCode { get; private set; }

        public event EventHandler<ServerResponse<AuthenticateResponse>> OnAuthenticate;
        public event EventHandler<ServerResponse<AttachFacebookResponse>> OnAttachedFacebookSuccess;
        public event EventHandler<System.EventArgs> OnAttachedFacebookFailed;
        public event EventHandler<System.EventArgs> OnAttachedGoogleSuccess;
        public event EventHandler<System.EventArgs> OnAttachedGoogleFailed;
        public event EventHandler<System.EventArgs> OnAttachedGameCenterSuccess;
        public event EventHandler<System.EventArgs> OnAttachedGameCenterFailed;
        public event EventHandler<ServerResponse<InitializeGameResponse>> OnInitializedGame;
        public event EventHandler<ServerResponse<SaveOfflineLevelResponse>> OnSavedOfflineLevel;
        public event EventHandler<ServerResponse<SaveOnlineLevelResponse>> OnSavedOnlineLevel;
        public event EventHandler<ServerResponse<PlayOnlineLevelResponse>> OnPlayOnlineLevel;
        public event EventHandler<ServerResponse<RevengeOnlineLevelResponse>> OnRevengeOnlineLevel;
        public event EventHandler<ServerResponse<CompleteOfflineLevelResponse>> OnCompletedOfflineLevel;
        public event EventHandler<ServerResponse<CompleteOnlineLevelResponse>> OnCompletedOnlineLevel;
        public event EventHandler<ServerResponse<CompleteFakeOnlineLevelResponse>> OnCompletedFakeOnlineLevel;
        public event EventHandler<ServerResponse<CancelOnlineLevelResponse>> OnCancelOnlineLevel;
        public event EventHandler<ServerResponse<SetCastleNameResponse>> OnSetCastleName;
        public event EventHandler<ServerResponse<GetLeaderboardsResponse>> OnGetLeaderboards;
        public event EventHandler<ServerResponse<UpdatePlayerSummaryResponse>> OnUpdatePlayerSummary;
        public event EventHandler<ServerResponse<ConfirmApplePaymentResponse>> OnConfirmApplePayment;
        public event EventHandler<ServerResponse<ConfirmGooglePlayPaymentResponse>> OnConfirmGooglePlayPayment;
        public event EventHandler<ServerResponse<LoadOfflineLevelResponse>> OnLoadOfflineLevel;

        public void Initialize()
        {
            _client.Initialize(AppId, Application.version);
        }

        public void Authenticate()
        {
            Authenticate(AuthenticationType.Anonymous, null, null);
        }

        public void AuthenticateFacebook(string externaId, string authToken)
        {
            Authenticate(AuthenticationType.Facebook, externaId, authToken);
        }

        public void AuthenticateGoogle(string profileId, string token)
        {
            Authenticate(AuthenticationType.Google, profileId, token);
        }

        public void AuthenticateGameCenter(string externaId)
        {
            Authenticate(AuthenticationType.GameCenter, externaId, null);
        }

        /// <summary>
        /// Signs in again the way the last sign-in did (anonymously if there was none).
        /// </summary>
        public void ReAuthenticate()
        {
            // Example: after AuthenticateFacebook("42", "tok"), this signs in with Facebook again
            // using "42" and "tok", even if that attempt failed.
            Authenticate(_lastAuthenticationType ?? AuthenticationType.Anonymous, _lastExternalId, _lastToken);
        }

        public void AttachFacebook(AttachFacebookRequest request)
        {
            // Facebook is attached through a server script, unlike Google and Game Center. A
            // failed answer raises OnAttachedFacebookFailed with empty args, so its status and
            // message are not passed on.
            Run<AttachFacebookRequest, AttachFacebookResponse>("AttachFacebook", request, response =>
            {
                if (response.IsSuccess)
                {
                    _eventRaiser.RaiseEvent(OnAttachedFacebookSuccess, response);
                }
                else
                {
                    _eventRaiser.RaiseEvent(OnAttachedFacebookFailed, System.EventArgs.Empty);
                }
            });
        }

        public void AttachGameCenter(string gameCenterId)
        {
            // Game Center needs no token, so null is sent. The failure callback's status and
            // reason are dropped here too.
            _client.AttachIdentity(AuthenticationType.GameCenter, gameCenterId, null,
                (json, o) => _eventRaiser.RaiseEvent(OnAttachedGameCenterSuccess, System.EventArgs.Empty),
                (status, reason, json, o) => _eventRaiser.RaiseEvent(OnAttachedGameCenterFailed, System.EventArgs.Empty));
        }

        public void AttachGoogle(string profileId, string authenticationToken)
        {
            _client.AttachIdentity(AuthenticationType.Google, profileId, authenticationToken,
                (json, o) => _eventRaiser.RaiseEvent(OnAttachedGoogleSuccess, System.EventArgs.Empty),
                (status, reason, json, o) => _eventRaiser.RaiseEvent(OnAttachedGoogleFailed, System.EventArgs.Empty));
        }

        public void DetachFacebook(string externalId)
        {
            // No callbacks are given, so no event reports how a detach ended.
            _client.DetachIdentity(AuthenticationType.Facebook, externalId, null, null);
        }

        public void DetachGameCenter(string gameCenterId)
        {
            _client.DetachIdentity(AuthenticationType.GameCenter, gameCenterId, null, null);
        }

        public void DetachGoogle(string profileId)
        {
            _client.DetachIdentity(AuthenticationType.Google, profileId, null, null);
        }

        public void SaveOfflineLevel(SaveOfflineLevelRequest request)
        {
            // Most script requests only forward the answer to their event, success or failure
            // alike.
            Run<SaveOfflineLevelRequest, SaveOfflineLevelResponse>("SaveOfflineLevel", request, r => _eventRaiser.RaiseEvent(OnSavedOfflineLevel, r));
        }

        public void SaveOnlineLevel(SaveOnlineLevelRequest request)
        {
            Run<SaveOnlineLevelRequest, SaveOnlineLevelResponse>("SaveOnlineLevel", request, r => _eventRaiser.RaiseEvent(OnSavedOnlineLevel, r));
        }

        public void InitializeGame(InitializeGameRequest request)
        {
            Run<InitializeGameRequest, InitializeGameResponse>("InitializeGame", request, r => _eventRaiser.RaiseEvent(OnInitializedGame, r));
        }

        public void FailOnlineLevel(FailOnlineLevelRequest request)
        {
            // The answer is discarded; nothing is raised whether the script succeeds or fails.
            Run<FailOnlineLevelRequest, FailOnlineLevelResponse>("FailOnlineLevel", request, r => { });
        }

        public void PlayOnlineLevel(PlayOnlineLevelRequest request)
        {
            Run<PlayOnlineLevelRequest, PlayOnlineLevelResponse>("PlayOnlineLevel", request, r => _eventRaiser.RaiseEvent(OnPlayOnlineLevel, r));
        }

        public void RevengeOnlineLevel(RevengeOnlineLevelRequest request)
        {
            Run<RevengeOnlineLevelRequest, RevengeOnlineLevelResponse>("RevengeOnlineLevel", request, r => _eventRaiser.RaiseEvent(OnRevengeOnlineLevel, r));
        }

        public void CompleteOfflineLevel(CompleteOfflineLevelRequest request)
        {
            Run<CompleteOfflineLevelRequest, CompleteOfflineLevelResponse>("CompleteOfflineLevel", request, r => _eventRaiser.RaiseEvent(OnCompletedOfflineLevel, r));
        }

        public void CompleteOnlineLevel(CompleteOnlineLevelRequest request)
        {
            Run<CompleteOnlineLevelRequest, CompleteOnlineLevelResponse>("CompleteOnlineLevel", request, r => _eventRaiser.RaiseEvent(OnCompletedOnlineLevel, r));
        }

        public void CompleteFakeOnlineLevel(CompleteFakeOnlineLevelRequest request)
        {
            Run<CompleteFakeOnlineLevelRequest, CompleteFakeOnlineLevelResponse>("CompleteFakeOnlineLevel", request, r => _eventRaiser.RaiseEvent(OnCompletedFakeOnlineLevel, r));
        }

        public void CancelOnlineLevel(CancelOnlineLevelRequest request)
        {
            Run<CancelOnlineLevelRequest, CancelOnlineLevelResponse>("CancelOnlineLevel", request, r => _eventRaiser.RaiseEvent(OnCancelOnlineLevel, r));
        }

        /// <summary>
        /// The server answers a skip with the next opponent, raised through OnPlayOnlineLevel.
        /// </summary>
        public void SkipOnlineLevel(SkipOnlineLevelRequest request)
        {
            Run<SkipOnlineLevelRequest, PlayOnlineLevelResponse>("SkipOnlineLevel", request, r => _eventRaiser.RaiseEvent(OnPlayOnlineLevel, r));
        }

        public void LogException(string condition, string stackTrace)
        {
            // Time uses the round-trip "o" format of the UTC clock, so it carries fractional
            // seconds and a trailing Z. Version is the running build's version.
            var request = new ExceptionRequest
            {
                Condition = condition,
                StackTrace = stackTrace,
                Time = DateTime.UtcNow.ToString("o"),
                Version = Application.version
            };
            // object is the response type because nothing is read from the answer.
            Run<ExceptionRequest, object>("LogException", request, r => { });
        }

        public void SetCastleName(SetCastleNameRequest request)
        {
            Run<SetCastleNameRequest, SetCastleNameResponse>("SetCastleName", request, r =>
            {
                // The cached PlayerName changes only when the script succeeded and returned data.
                // It changes before the event, so listeners already see the new name.
                if (r.IsSuccess && r.Data != null)
                {
                    Data.PlayerName = r.Data.CastleName;
                }
                _eventRaiser.RaiseEvent(OnSetCastleName, r);
            });
        }

        public void GetLeaderboards(GetLeaderboardsRequest request)
        {
            Run<GetLeaderboardsRequest, GetLeaderboardsResponse>("GetLeaderboards", request, r => _eventRaiser.RaiseEvent(OnGetLeaderboards, r));
        }

        public void UpdatePlayerSummary(UpdatePlayerSummaryRequest request)
        {
            Run<UpdatePlayerSummaryRequest, UpdatePlayerSummaryResponse>("UpdatePlayerSummary", request, r => _eventRaiser.RaiseEvent(OnUpdatePlayerSummary, r));
        }

        public void ConfirmApplePayment(ConfirmApplePaymentRequest request)
        {
            Run<ConfirmApplePaymentRequest, ConfirmApplePaymentResponse>("ConfirmApplePayment", request, r => _eventRaiser.RaiseEvent(OnConfirmApplePayment, r));
        }

        public void ConfirmGooglePlayPayment(ConfirmGooglePlayPaymentRequest request)
        {
            Run<ConfirmGooglePlayPaymentRequest, ConfirmGooglePlayPaymentResponse>("ConfirmGooglePlayPayment", request, r => _eventRaiser.RaiseEvent(OnConfirmGooglePlayPayment, r));
        }

        public void LoadOfflineLevel(LoadOfflineLevelRequest request)
        {
            Run<LoadOfflineLevelRequest, LoadOfflineLevelResponse>("LoadOfflineLevel", request, r => _eventRaiser.RaiseEvent(OnLoadOfflineLevel, r));
        }

        public void SendHeartbeat(SuccessCallback successCallback = null, FailureCallback failureCallback = null, object cbObject = null)
        {
            // Passes straight to the client with the caller's callbacks; nothing is raised here.
            _client.Heartbeat(successCallback, failureCallback, cbObject);
        }

        public void RegisterPushNotificationDeviceToken(byte[] token)
        {
            // A null token is ignored; an empty array is sent as an empty string.
            if (token == null)
            {
                return;
            }
            // Each byte becomes two lowercase hex digits, so {0x0A, 0xFF} becomes "0aff". The
            // builder is sized for exactly that length.
            var hex = new StringBuilder(token.Length * 2);
            foreach (var b in token)
            {
                hex.Append(b.ToString("x2"));
            }
            // The platform is sent by its RuntimePlatform name, such as IPhonePlayer or Android.
            _client.RegisterPushNotificationDeviceToken(Application.platform.ToString(), hex.ToString(), null, null);
        }

        private void Authenticate(string authenticationType, string externalId, string token)
        {
            // Lazy start, so a sign-in works even when Initialize was never called.
            if (!_client.IsInitialized)
            {
                Initialize();
            }
            // Stored before the attempt, so ReAuthenticate repeats the latest attempt even if it
            // failed.
            _lastAuthenticationType = authenticationType;
            _lastExternalId = externalId;
            _lastToken = token;

            SuccessCallback success = (json, o) =>
            {
                // The reply is a brainCloud envelope whose Data holds the AuthenticateResponse
                // fields.
                var envelope = _serializer.Deserialize<BrainCloudServerResponse<AuthenticateResponse>>(json);
                var data = envelope.Data;
                // A new ServerInfo replaces the old one instead of updating it, so nothing from an
                // earlier sign-in lingers.
                Data = new ServerInfo
                {
                    SessionId = data.SessionId,
                    ProfileId = data.ProfileId,
                    PlayerName = data.PlayerName,
                    LastLogin = data.LastLogin,
                    ExperienceLevel = data.ExperienceLevel
                };
                LanguageCode = data.LanguageCode;
                // The event carries the unwrapped data, not the envelope.
                _eventRaiser.RaiseEvent(OnAuthenticate, new ServerResponse<AuthenticateResponse>(data));
            };
            // Failures go through Failure, so OnAuthenticate carries the status, the reason code
            // and the error's message rather than an exception.
            FailureCallback failure = (status, reasonCode, jsonError, o) =>
                _eventRaiser.RaiseEvent(OnAuthenticate, Failure<AuthenticateResponse>(status, reasonCode, jsonError));

            // Anonymous sign-in has its own client call. Facebook, Google and Game Center share
            // AuthenticateExternal and are told apart by the type string.
            if (authenticationType == AuthenticationType.Anonymous)
            {
                _client.AuthenticateAnonymous(success, failure);
            }
            else
            {
                _client.AuthenticateExternal(authenticationType, externalId, token, success, failure);
            }
        }

        /// <summary>
        /// Runs the script and hands its answer, success or failure, to answer.
        /// </summary>
        private void Run<TRequest, TResponse>(string scriptName, TRequest request, Action<ServerResponse<TResponse>> answer)
        {
            // The request is serialized with the injected serializer, so its member names and
            // skipped members follow that serializer's rules.
            _client.RunScript(scriptName, _serializer.Serialize(request),
                (json, o) =>
                {
                    // The reply has two layers: the brainCloud envelope, with its status and
                    // reason code, wraps the script's own reply, which has a Success flag and a
                    // Response.
                    var envelope = _serializer.Deserialize<BrainCloudServerResponse<BrainCloudScriptResponse<TResponse>>>(json);
                    // Example: the call succeeds but the script reports Success false. The else
                    // branch then answers with the envelope's status, its reason code (0 when
                    // absent) and its status message.
                    if (envelope != null && envelope.IsSuccess && envelope.Data != null && envelope.Data.Success)
                    {
                        answer(new ServerResponse<TResponse>(envelope.Data.Response));
                    }
                    else
                    {
                        // A null envelope, as from empty response text, gives a ServerResponse
                        // built with no arguments.
                        answer(envelope == null
                            ? new ServerResponse<TResponse>()
                            : new ServerResponse<TResponse>(envelope.Status, envelope.ReasonCode.GetValueOrDefault(), envelope.StatusMessage));
                    }
                },
                (status, reasonCode, jsonError, o) => answer(Failure<TResponse>(status, reasonCode, jsonError)));
        }

        private ServerResponse<T> Failure<T>(int status, int reasonCode, string jsonError)
        {
            // Starts null, so both a parse that throws and an empty jsonError, which deserializes
            // to null, fall through to the raw text.
            BrainCloudServerResponse error = null;
            try
            {
                error = _serializer.Deserialize<BrainCloudServerResponse>(jsonError);
            }
            catch (Exception)
            {
                // A non-JSON error text is passed on as the message itself.
            }
            // If the error parses but has no StatusMessage, the message is null rather than the
            // raw text.
            return new ServerResponse<T>(status, reasonCode, error != null ? error.StatusMessage : jsonError);
        }
    }
}
