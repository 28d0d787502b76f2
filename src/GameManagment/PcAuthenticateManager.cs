/*
 * Implements authentication by delegating to the server manager and turning its authenticate
 * response into one of four events. Initialize only raises OnInitialized. Authenticate subscribes
 * a handler before starting the request, and that handler unsubscribes itself on the first
 * response. It then raises OnAuthenticate on success, OnObsoleteGameVersion or OnDisabledGame for
 * two specific reason codes, and OnConnectionError for any other failure.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    public class PcAuthenticateManager : IAuthenticateManager
    {
        private readonly IServerManager _serverManager;
        private readonly IEventRaiser _eventRaiser;
        private readonly ISerializer _serializer;

        public PcAuthenticateManager(IServerManager serverManager, IEventRaiser eventRaiser, ISerializer serializer)
        {
            _serverManager = serverManager;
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

        public virtual void Initialize()
        {
            _eventRaiser.RaiseEvent(OnInitialized, () => new EventArgs());
        }

        public virtual void Authenticate()
        {
            // Subscribe first so a response delivered during the Authenticate call is still
            // handled.
            _serverManager.OnAuthenticate += _serverManager_OnAuthenticate;
            _serverManager.Authenticate();
        }

        public void ReAuthenticate()
        {
            // Unlike Authenticate, no handler is attached here, so its result raises none of this
            // class's events unless a handler is already subscribed.
            _serverManager.ReAuthenticate();
        }

        protected void _serverManager_OnAuthenticate(object sender, ServerResponse<AuthenticateResponse> e)
        {
            // Detaching first makes the handler fire once per Authenticate call.
            _serverManager.OnAuthenticate -= _serverManager_OnAuthenticate;

            if (e.IsSuccess)
            {
                // Success passes the profile id and last login from the response data to
                // listeners.
                _eventRaiser.RaiseEvent(OnAuthenticate, () => new AuthenticateEventArgs(true, e.Data.ProfileId, e.Data.LastLogin));
            }
            else if (e.ReasonCode == 40322)
            {
                // For this reason code the status message text is deserialized to get the app id
                // to upgrade to.
                ObsoleteGameVersionStatusMessage statusMessage = _serializer.Deserialize<ObsoleteGameVersionStatusMessage>(e.StatusMessage);
                _eventRaiser.RaiseEvent(OnObsoleteGameVersion, () => new ObsoleteGameVersionEventArgs(statusMessage.UpgradeAppId));
            }
            else if (e.ReasonCode == 40330)
            {
                _eventRaiser.RaiseEvent(OnDisabledGame, () => new EventArgs());
            }
            else
            {
                // Any other failure, including unknown reason codes, is reported as a connection
                // error.
                _eventRaiser.RaiseEvent(OnConnectionError, () => new EventArgs());
            }
        }
    }
}
