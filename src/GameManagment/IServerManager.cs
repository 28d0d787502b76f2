/*
 * Link to the game server, built on the BrainCloud client library. Methods return nothing; most
 * results arrive through On events carrying a ServerResponse of the matching response type.
 * Authentication has a parameterless form and Facebook, Google and Game Center forms, with
 * IsAuthenticated and Data exposing state; those providers can also be attached or detached. The
 * rest covers game initialization, saving, playing, revenging, completing, cancelling and skipping
 * levels, castle names, leaderboards, player summaries, payment confirmation, heartbeats,
 * exception logging and push tokens.
 */
using System;
using BrainCloud;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.GameManagment.Server.Leaderboards;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IServerManager
    {
        ServerInfo Data { get; }
        bool IsAuthenticated { get; }
        string LanguageCode { get; }

        /// <summary>
        /// The only authentication event; none of the four Authenticate methods has a separate one.
        /// </summary>
        event EventHandler<ServerResponse<AuthenticateResponse>> OnAuthenticate;

        /// <summary>
        /// Only the Facebook attach success carries a response; Google and Game Center attach
        /// outcomes are plain EventArgs, and no failure event carries data.
        /// </summary>
        event EventHandler<ServerResponse<AttachFacebookResponse>> OnAttachedFacebookSuccess;
        event EventHandler<System.EventArgs> OnAttachedFacebookFailed;

        event EventHandler<System.EventArgs> OnAttachedGoogleSuccess;
        event EventHandler<System.EventArgs> OnAttachedGoogleFailed;

        event EventHandler<System.EventArgs> OnAttachedGameCenterSuccess;
        event EventHandler<System.EventArgs> OnAttachedGameCenterFailed;

        event EventHandler<ServerResponse<InitializeGameResponse>> OnInitializedGame;

        event EventHandler<ServerResponse<SaveOfflineLevelResponse>> OnSavedOfflineLevel;
        event EventHandler<ServerResponse<SaveOnlineLevelResponse>> OnSavedOnlineLevel;

        event EventHandler<ServerResponse<PlayOnlineLevelResponse>> OnPlayOnlineLevel;
        event EventHandler<ServerResponse<RevengeOnlineLevelResponse>> OnRevengeOnlineLevel;

        /// <summary>
        /// Three completion events (offline, online and fake online), each with its own response
        /// type.
        /// </summary>
        event EventHandler<ServerResponse<CompleteOfflineLevelResponse>> OnCompletedOfflineLevel;
        event EventHandler<ServerResponse<CompleteOnlineLevelResponse>> OnCompletedOnlineLevel;
        event EventHandler<ServerResponse<CompleteFakeOnlineLevelResponse>> OnCompletedFakeOnlineLevel;

        event EventHandler<ServerResponse<CancelOnlineLevelResponse>> OnCancelOnlineLevel;

        event EventHandler<ServerResponse<SetCastleNameResponse>> OnSetCastleName;

        event EventHandler<ServerResponse<GetLeaderboardsResponse>> OnGetLeaderboards;

        event EventHandler<ServerResponse<UpdatePlayerSummaryResponse>> OnUpdatePlayerSummary;

        /// <summary>
        /// Apple and Google Play purchases are confirmed separately, each with its own request and
        /// event.
        /// </summary>
        event EventHandler<ServerResponse<ConfirmApplePaymentResponse>> OnConfirmApplePayment;
        event EventHandler<ServerResponse<ConfirmGooglePlayPaymentResponse>> OnConfirmGooglePlayPayment;
        event EventHandler<ServerResponse<LoadOfflineLevelResponse>> OnLoadOfflineLevel;

        void Initialize();

        /// <summary>
        /// Authenticate takes no arguments; the Facebook and Google forms take an id and a token,
        /// and Game Center only an id.
        /// </summary>
        void Authenticate();
        void AuthenticateFacebook(string externaId, string authToken);
        void AuthenticateGoogle(string profileId, string token);
        void AuthenticateGameCenter(string externaId);

        /// <summary>
        /// Facebook attaches with a request object, while Google and Game Center attach with raw
        /// ids and tokens.
        /// </summary>
        void AttachFacebook(AttachFacebookRequest request);
        /// <summary>
        /// Takes no arguments and has no matching event here.
        /// </summary>
        void ReAuthenticate();
        void AttachGameCenter(string gameCenterId);
        void AttachGoogle(string profileId, string authenticationToken);

        /// <summary>
        /// Each detach takes only the provider id and has no result event.
        /// </summary>
        void DetachFacebook(string externalId);
        void DetachGameCenter(string gameCenterId);
        void DetachGoogle(string profileId);

        void SaveOfflineLevel(SaveOfflineLevelRequest request);

        void SaveOnlineLevel(SaveOnlineLevelRequest request);

        void InitializeGame(InitializeGameRequest request);

        /// <summary>
        /// FailOnlineLevel has no matching event; failure results for online levels go unreported
        /// here.
        /// </summary>
        void FailOnlineLevel(FailOnlineLevelRequest request);

        void PlayOnlineLevel(PlayOnlineLevelRequest request);

        void RevengeOnlineLevel(RevengeOnlineLevelRequest request);

        void CompleteOfflineLevel(CompleteOfflineLevelRequest request);

        void CompleteOnlineLevel(CompleteOnlineLevelRequest request);

        void CompleteFakeOnlineLevel(CompleteFakeOnlineLevelRequest request);

        void CancelOnlineLevel(CancelOnlineLevelRequest request);
        /// <summary>
        /// SkipOnlineLevel has no matching event, unlike CancelOnlineLevel above it.
        /// </summary>
        void SkipOnlineLevel(SkipOnlineLevelRequest request);
        /// <summary>
        /// Sends the two strings of an exception report, the condition and its stack trace, with no
        /// result event.
        /// </summary>
        void LogException(string condition, string stackTrace);

        void SetCastleName(SetCastleNameRequest request);

        void GetLeaderboards(GetLeaderboardsRequest request);

        void UpdatePlayerSummary(UpdatePlayerSummaryRequest request);

        void ConfirmApplePayment(ConfirmApplePaymentRequest request);

        void ConfirmGooglePlayPayment(ConfirmGooglePlayPaymentRequest request);

        void LoadOfflineLevel(LoadOfflineLevelRequest request);

        /// <summary>
        /// The only method that takes BrainCloud callbacks directly instead of raising events; all
        /// three arguments are optional and default to null.
        /// </summary>
        void SendHeartbeat(SuccessCallback successCallback = null, FailureCallback failureCallback = null, object cbObject = null);

        /// <summary>
        /// Takes raw bytes, the same type as INotificationManager.DeviceToken.
        /// </summary>
        void RegisterPushNotificationDeviceToken(byte[] token);
    }
}
