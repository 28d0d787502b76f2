/*
 * Runs the game's start-up as a chain of callbacks. Initialize sets up the local managers and
 * starts auth. Auth_OnInitialized then calls Authenticate, whose handlers either go on to
 * InitializeGame or show a popup. Server_OnInitializedGame spreads the response over the managers
 * and then starts those that depend on it. Every handler is removed as soon as it fires, and every
 * retry adds it again. _authentication and _isLevelInitialized carry state between the stages.
 */
using System;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.Logging;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;

namespace Passage.Assets.Scripts.Navigation
{
    /// <summary>
    /// Starts the game from the preloader scene: local managers, sign-in, the server's first data
    /// sync, then the managers that need server time. Reports each stage through GameManager's
    /// events: Initializing, Authenticating, Authenticated, ServerInitializing, ServerInitialized,
    /// Initialized. A failed stage shows a popup whose button retries it.
    /// </summary>
    public class GameManagerInitializerBehavior : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. OnDestroy clears it only if it still points to this instance.
        /// </summary>
        public static GameManagerInitializerBehavior Current { get; private set; }

        private GameManager Game
        {
            get { return GameManager.Instance; }
        }

        /// <summary>
        /// Kept so that a retried sync can reuse the profile id and last login without signing in
        /// again.
        /// </summary>
        private AuthenticateEventArgs _authentication;
        /// <summary>
        /// Makes sure levels are initialized only once. It also decides whether the sync request
        /// names leaderboard levels.
        /// </summary>
        private bool _isLevelInitialized;

        private void Awake()
        {
            Current = this;
        }

        private void OnDestroy()
        {
            if (Current == this)
            {
                Current = null;
            }
            // A pending sign-in or sync result that arrives after destruction then reaches no
            // handler on this object.
            DetachAuthentication();
            Game.Server.OnInitializedGame -= Server_OnInitializedGame;
        }

        public void Initialize()
        {
            PreloadingTraceLogger.Log("GameManagerInitializerBehavior.Initialize : START");
            // Set up before any manager starts.
            GlobalApplicationUnhandlerExceptionHandler.EnsureHandling();

            Game.RaiseInitializing();

            Game.Server.Initialize();
            Game.Notification.Initialize();
            Game.Store.Initialize();
            // Levels need the world unlock table of the config; a config kept from an earlier start
            // lets them load now, so the sync request can name the level leaderboards.
            if (Game.Config.WorldUnlockStarsRequired.Count > 0)
            {
                InitializeLevels();
            }

            // Subscribing before Initialize also catches a completion raised from inside
            // Initialize itself.
            Game.Auth.OnInitialized += Auth_OnInitialized;
            Game.Auth.Initialize();
        }

        private void Auth_OnInitialized(object sender, EventArgs e)
        {
            // One-shot: later raises of the event do not start another sign-in.
            Game.Auth.OnInitialized -= Auth_OnInitialized;
            Authenticate();
        }

        private void Authenticate()
        {
            PreloadingTraceLogger.Log("GameManagerInitializerBehavior.Authenticate");
            Game.RaiseAuthenticating();

            // Clears handlers left from an earlier attempt so that a retry never subscribes twice.
            // Removing a handler that is not attached does nothing.
            DetachAuthentication();
            Game.Auth.OnAuthenticate += Auth_OnAuthenticate;
            Game.Auth.OnObsoleteGameVersion += Auth_OnObsoleteGameVersion;
            Game.Auth.OnDisabledGame += Auth_OnDisabledGame;
            Game.Auth.OnConnectionError += Auth_OnConnectionError;
            Game.Auth.Authenticate();
        }

        private void DetachAuthentication()
        {
            Game.Auth.OnAuthenticate -= Auth_OnAuthenticate;
            Game.Auth.OnObsoleteGameVersion -= Auth_OnObsoleteGameVersion;
            Game.Auth.OnDisabledGame -= Auth_OnDisabledGame;
            Game.Auth.OnConnectionError -= Auth_OnConnectionError;
        }

        private void Auth_OnAuthenticate(object sender, AuthenticateEventArgs e)
        {
            // Each of the four outcomes detaches all four handlers, so only the first outcome of
            // an attempt is handled.
            DetachAuthentication();
            if (!e.IsSuccessed)
            {
                // The popup's retry signs in again from the start.
                ShowConnectionError(Authenticate);
                return;
            }

            _authentication = e;
            // Analytics waits until a profile id exists.
            Game.GameAnalytics.Initialize(e.ProfileId);
            Game.RaiseAuthenticated();
            InitializeGame();
        }

        private void Auth_OnObsoleteGameVersion(object sender, ObsoleteGameVersionEventArgs e)
        {
            DetachAuthentication();
            PreloadingTraceLogger.Log("GameManagerInitializerBehavior : obsolete game version");
            // When the server gives no upgrade link, the one from the config is used.
            var upgradeAppUrl = string.IsNullOrEmpty(e.UpgradeAppUrl) ? Game.Config.GooglePlayAppUrl : e.UpgradeAppUrl;
            // With no UI manager, nothing is shown and start-up stops here. The same holds for
            // every popup below.
            if (Ui != null)
            {
                Ui.ShowDownloadNewGameVersion(() => Application.OpenURL(upgradeAppUrl));
            }
        }

        private void Auth_OnDisabledGame(object sender, EventArgs e)
        {
            DetachAuthentication();
            PreloadingTraceLogger.Log("GameManagerInitializerBehavior : game disabled");
            if (Ui != null)
            {
                // A disabled game shows a server error, and its retry tries to sign in again.
                Ui.ShowServerErrorPopup(Authenticate);
            }
        }

        private void Auth_OnConnectionError(object sender, EventArgs e)
        {
            DetachAuthentication();
            ShowConnectionError(Authenticate);
        }

        /// <summary>
        /// Asks the server for the data sets ServerSynchronizationManager says are missing or
        /// always refreshed.
        /// </summary>
        private void InitializeGame()
        {
            PreloadingTraceLogger.Log("GameManagerInitializerBehavior.InitializeGame");
            Game.RaiseServerInitializing();

            var sync = Game.ServerSync;
            // Without initialized levels, no leaderboard ids are sent (null).
            var request = new InitializeGameRequest(_authentication.ProfileId,
                                                    _authentication.LastLogin,
                                                    _isLevelInitialized ? Game.LevelLeaderboard.GetLevelIdsForLeaderboardUpdate() : null,
                                                    sync.IsLoadOfflineLevels,
                                                    sync.IsLoadLeaderboards,
                                                    sync.IsLoadBoardObjectInventory,
                                                    sync.IsLoadPlayerCustomization,
                                                    sync.IsLoadPrincessBalance,
                                                    sync.IsLoadFriends,
                                                    sync.IsLoadCastleProperties,
                                                    sync.IsLoadDefenseLog,
                                                    sync.IsLoadConfigs,
                                                    sync.IsLoadProducts,
                                                    sync.IsLoadPlayerStatistics);

            // Removing the handler before adding it leaves exactly one subscription, however many
            // retries there are.
            Game.Server.OnInitializedGame -= Server_OnInitializedGame;
            Game.Server.OnInitializedGame += Server_OnInitializedGame;
            Game.Server.InitializeGame(request);
        }

        private void Server_OnInitializedGame(object sender, ServerResponse<InitializeGameResponse> e)
        {
            Game.Server.OnInitializedGame -= Server_OnInitializedGame;
            if (!e.IsSuccess)
            {
                PreloadingTraceLogger.Log("GameManagerInitializerBehavior : InitializeGame failed " + e.ReasonCode);
                if (Ui != null)
                {
                    // A retry repeats only the sync and reuses the stored sign-in.
                    Ui.ShowServerErrorPopup(InitializeGame);
                }
                return;
            }

            // Levels, level leaderboards and friends take their part from the same response
            // through their own OnInitializedGame handlers.
            var data = e.Data ?? new InitializeGameResponse();
            // Each manager gets its part of the response, or of an empty response when the server
            // sent no data. Config comes first because the level setup below needs its world
            // unlock table.
            Game.Config.Initialize(data.Config);
            Game.Inventory.Initialize(data.BoardObjectInventory);
            Game.PlayerCustomizationShop.Initialize(data.PlayerCustomizationShopItems);
            Game.Castle.Initialize(data.CastlePropertyItems);
            Game.PrincessBalance.Initialize(data.PrincessBalance);
            Game.DefenseLog.Initialize(data.PlaybackStreams);
            Game.PlayerStatistics.Initialize(data.PlayerStatistics);
            // The same product list feeds the store, the shop and the welcome offer.
            Game.IAP.Initialize(data.Products);
            Game.Shop.Initialize(data.Products);
            Game.WelcomeOffer.Initialize(data.Products);
            // Levels load here when no earlier config allowed them to load before sign-in.
            // Otherwise the guard skips this call.
            InitializeLevels();
            Game.RaiseServerInitialized();

            // These read server time, config and castle attributes, so they come after the sync.
            Game.Life.Initialize();
            Game.Vault.Initialize();
            Game.DailyRewarding.Initialize();
            Game.Leaderboard.Initialize();
            Game.LevelPassReward.Initialize();
            Game.Offer.Initialize();
            // The sync flags were already read for the request, so the sync manager starts only
            // once the data is in.
            Game.ServerSync.Initialize();
            Game.Advertisement.Initialize();
            Game.Notification.ScheduleRetentionNotifications();

            PreloadingTraceLogger.Log("GameManagerInitializerBehavior.Initialize : END");
            // Raised only after all the managers are initialized.
            Game.RaiseInitialized();
        }

        private void InitializeLevels()
        {
            if (!_isLevelInitialized)
            {
                // The flag is set before Level.Initialize, so a second call never starts it again.
                _isLevelInitialized = true;
                Game.Level.Initialize();
            }
        }

        private UiManager Ui
        {
            get { return UiManager.Instance; }
        }

        private void ShowConnectionError(Action retry)
        {
            PreloadingTraceLogger.Log("GameManagerInitializerBehavior : connection error");
            if (Ui != null)
            {
                // The popup's button runs the given stage again.
                Ui.ShowConnectionErrorPopup(retry);
            }
        }
    }
}
