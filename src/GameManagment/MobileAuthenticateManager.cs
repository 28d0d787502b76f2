using System;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// Mobile sign-in: sets up Facebook and the platform game service first, then signs in to the
    /// server with the social account the player has connected (Facebook, then the game service),
    /// or anonymously. Each response becomes exactly one of the authenticate, obsolete, disabled or
    /// connection error events, as in PcAuthenticateManager.
    /// </summary>
    public class MobileAuthenticateManager : IAuthenticateManager
    {
        private const int ObsoleteGameVersionReasonCode = 40322;
        private const int DisabledGameReasonCode = 40330;

        private readonly IGameServiceManager _gameServiceManager;
        private readonly IFacebookManager _facebookManager;
        private readonly IServerManager _serverManager;
        private readonly IOptionsManager _optionsManager;
        private readonly IStorageManager _storageManager;
        private readonly IEventRaiser _eventRaiser;
        private readonly ISerializer _serializer;

        private bool _isFacebookInitialized;
        private bool _isGameServiceReady;
        private bool _isInitialized;

        public MobileAuthenticateManager(IGameServiceManager gameServiceManager, IFacebookManager facebookManager, IServerManager serverManager,
                                         IOptionsManager optionsManager, IStorageManager storageManager, IEventRaiser eventRaiser, ISerializer serializer)
        {
            _gameServiceManager = gameServiceManager;
            _facebookManager = facebookManager;
            _serverManager = serverManager;
            _optionsManager = optionsManager;
            _storageManager = storageManager;
            _eventRaiser = eventRaiser;
            _serializer = serializer;
        }

        public event EventHandler<EventArgs> OnInitialized;

        public event EventHandler<AuthenticateEventArgs> OnAuthenticate;

        public event EventHandler<ObsoleteGameVersionEventArgs> OnObsoleteGameVersion;

        public event EventHandler<EventArgs> OnDisabledGame;

        public event EventHandler<EventArgs> OnConnectionError;

        public bool IsAuthenticated
        {
            get { return _serverManager.IsAuthenticated; }
        }

        /// <summary>
        /// Raises OnInitialized once Facebook is set up and the game service is set up (and signed
        /// in, when the player had connected it and it signs in by itself).
        /// </summary>
        public void Initialize()
        {
            _isInitialized = false;
            _isFacebookInitialized = false;
            _isGameServiceReady = false;

            _facebookManager.OnInitialized += FacebookManager_OnInitialized;
            _gameServiceManager.OnInitialized += GameServiceManager_OnInitialized;
            _facebookManager.Initialize();
            _gameServiceManager.Initialize();
        }

        public void Authenticate()
        {
            // Attached per call and detached on the first response, so each call gets one reply.
            _serverManager.OnAuthenticate += _serverManager_OnAuthenticate;

            if (_optionsManager.IsConnectedWithFacebook && _facebookManager.IsLoggedIn)
            {
                _serverManager.AuthenticateFacebook(_facebookManager.UserId, _facebookManager.AccessToken);
            }
            else if (_optionsManager.IsConnectedWithGameService && _gameServiceManager.IsAuthenticated
                     && _gameServiceManager.SocialProvider == SocialProvider.GameCenter)
            {
                _serverManager.AuthenticateGameCenter(_gameServiceManager.UserId);
            }
            else if (_optionsManager.IsConnectedWithGameService && _gameServiceManager.IsAuthenticated
                     && _gameServiceManager.SocialProvider == SocialProvider.Google)
            {
                _gameServiceManager.GetAccessToken(token => _serverManager.AuthenticateGoogle(_gameServiceManager.UserId, token));
            }
            else
            {
                _serverManager.Authenticate();
            }
        }

        public void ReAuthenticate()
        {
            _serverManager.ReAuthenticate();
        }

        private void FacebookManager_OnInitialized(object sender, EventArgs e)
        {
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
            _isGameServiceReady = true;
            RaiseInitializedIfReady();
        }

        private void RaiseInitializedIfReady()
        {
            if (_isInitialized || !_isFacebookInitialized || !_isGameServiceReady)
            {
                return;
            }
            _isInitialized = true;
            _eventRaiser.RaiseEvent(OnInitialized, () => new EventArgs());
        }

        private void _serverManager_OnAuthenticate(object sender, ServerResponse<AuthenticateResponse> e)
        {
            _serverManager.OnAuthenticate -= _serverManager_OnAuthenticate;

            if (e.IsSuccess)
            {
                _eventRaiser.RaiseEvent(OnAuthenticate, () => new AuthenticateEventArgs(true, e.Data.ProfileId, e.Data.LastLogin));
            }
            else if (e.ReasonCode == ObsoleteGameVersionReasonCode)
            {
                var statusMessage = _serializer.Deserialize<ObsoleteGameVersionStatusMessage>(e.StatusMessage);
                _eventRaiser.RaiseEvent(OnObsoleteGameVersion, () => new ObsoleteGameVersionEventArgs(statusMessage != null ? statusMessage.UpgradeAppId : null));
            }
            else if (e.ReasonCode == DisabledGameReasonCode)
            {
                _eventRaiser.RaiseEvent(OnDisabledGame, () => new EventArgs());
            }
            else
            {
                _eventRaiser.RaiseEvent(OnConnectionError, () => new EventArgs());
            }
        }
    }
}
