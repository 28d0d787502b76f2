/*
 * Extends the PC sign-in with a two-part start-up and a choice of sign-in route. Initialize starts
 * Facebook and the game service together, and each reports back through a one-shot handler; the
 * game service may sign in first. RaiseInitializedIfReady runs the base start-up only once both
 * have reported. Authenticate then picks the first account that is both connected and signed in,
 * Facebook ahead of Game Center ahead of Google, and otherwise falls back to the base sign-in.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Enums;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// Mobile sign-in: sets up Facebook and the platform game service first, then signs in to the
    /// server with the social account the player has connected (Facebook, then the game service),
    /// or anonymously. Responses are turned into events as in PcAuthenticateManager.
    /// </summary>
    public class MobileAuthenticateManager : PcAuthenticateManager
    {
        private readonly IGameServiceManager _gameServiceManager;
        private readonly IFacebookManager _facebookManager;
        private readonly IServerManager _serverManager;
        private readonly IOptionsManager _optionsManager;

        /// <summary>
        /// Readiness flags, reset by each Initialize. _isInitialized stops the base start-up from
        /// running twice in one round.
        /// </summary>
        private bool _isFacebookInitialized;
        private bool _isGameServiceReady;
        private bool _isInitialized;

        public MobileAuthenticateManager(IGameServiceManager gameServiceManager, IFacebookManager facebookManager, IServerManager serverManager,
                                         IOptionsManager optionsManager, IStorageManager storageManager, IEventRaiser eventRaiser, ISerializer serializer)
            : base(serverManager, eventRaiser, serializer)
        {
            _gameServiceManager = gameServiceManager;
            _facebookManager = facebookManager;
            _serverManager = serverManager;
            _optionsManager = optionsManager;
        }

        /// <summary>
        /// Raises OnInitialized once Facebook is set up and the game service is set up (and signed
        /// in, when the player had connected it and it signs in by itself).
        /// </summary>
        public override void Initialize()
        {
            _isInitialized = false;
            _isFacebookInitialized = false;
            _isGameServiceReady = false;

            // Handlers are attached before the Initialize calls, so a manager that reports back at
            // once is not missed.
            _facebookManager.OnInitialized += FacebookManager_OnInitialized;
            _gameServiceManager.OnInitialized += GameServiceManager_OnInitialized;
            _facebookManager.Initialize();
            _gameServiceManager.Initialize();
        }

        public override void Authenticate()
        {
            // Each server route subscribes the inherited _serverManager_OnAuthenticate handler
            // before sending, so the server's answer reaches it.
            if (_optionsManager.IsConnectedWithFacebook && _facebookManager.IsLoggedIn)
            {
                _serverManager.OnAuthenticate += _serverManager_OnAuthenticate;
                _serverManager.AuthenticateFacebook(_facebookManager.UserId, _facebookManager.AccessToken);
            }
            else if (_optionsManager.IsConnectedWithGameService && _gameServiceManager.IsAuthenticated
                     && _gameServiceManager.SocialProvider == SocialProvider.GameCenter)
            {
                _serverManager.OnAuthenticate += _serverManager_OnAuthenticate;
                _serverManager.AuthenticateGameCenter(_gameServiceManager.UserId);
            }
            else if (_optionsManager.IsConnectedWithGameService && _gameServiceManager.IsAuthenticated
                     && _gameServiceManager.SocialProvider == SocialProvider.Google)
            {
                _serverManager.OnAuthenticate += _serverManager_OnAuthenticate;
                // Google needs an access token, which arrives through a callback; the server
                // sign-in starts only once it does.
                _gameServiceManager.GetAccessToken(token => _serverManager.AuthenticateGoogle(_gameServiceManager.UserId, token));
            }
            else
            {
                // Also taken when an account is connected but its service has not signed in.
                base.Authenticate();
            }
        }

        private void FacebookManager_OnInitialized(object sender, EventArgs e)
        {
            // Each handler detaches itself, so each Initialize round hears each event once.
            _facebookManager.OnInitialized -= FacebookManager_OnInitialized;
            _isFacebookInitialized = true;
            RaiseInitializedIfReady();
        }

        private void GameServiceManager_OnInitialized(object sender, EventArgs e)
        {
            _gameServiceManager.OnInitialized -= GameServiceManager_OnInitialized;

            if (_optionsManager.IsConnectedWithGameService && _gameServiceManager.AutoAuthenticateEnabled && !_gameServiceManager.IsAuthenticated)
            {
                _gameServiceManager.OnAuthenticated += GameServiceManager_OnAuthenticated;
                _gameServiceManager.Authenticate();
            }
            else
            {
                _isGameServiceReady = true;
                RaiseInitializedIfReady();
            }
        }

        private void GameServiceManager_OnAuthenticated(object sender, EventArgs<bool> e)
        {
            _gameServiceManager.OnAuthenticated -= GameServiceManager_OnAuthenticated;
            // Readiness is set whatever sign-in result e carries, so a failed sign-in still lets
            // start-up finish.
            _isGameServiceReady = true;
            RaiseInitializedIfReady();
        }

        /// <summary>
        /// The base raises OnInitialized.
        /// </summary>
        private void RaiseInitializedIfReady()
        {
            // Example: Facebook reports first, so the game-service flag is still false and this
            // returns. When the game service reports, both flags hold and the base start-up runs.
            if (_isInitialized || !_isFacebookInitialized || !_isGameServiceReady)
            {
                return;
            }
            _isInitialized = true;
            base.Initialize();
        }
    }
}
