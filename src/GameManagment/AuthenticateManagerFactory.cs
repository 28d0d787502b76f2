/*
 * Holds the seven services an authentication manager needs and hands them to a new
 * MobileAuthenticateManager on each Create call. It exposes the result only through the
 * IAuthenticateManager interface. Callers never construct the concrete type or gather its
 * dependencies themselves.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public class AuthenticateManagerFactory
    {
        private readonly IGameServiceManager _gameServiceManager;
        private readonly IFacebookManager _facebookManager;
        private readonly IServerManager _serverManager;
        private readonly IOptionsManager _optionsManager;
        private readonly IStorageManager _storageManager;
        private readonly IEventRaiser _eventRaiser;
        private readonly ISerializer _serializer;

        public AuthenticateManagerFactory(IGameServiceManager gameServiceManager, IFacebookManager facebookManager,IServerManager serverManager, IOptionsManager optionsManager, IStorageManager storageManager, IEventRaiser eventRaiser, ISerializer serializer)
        {
            _gameServiceManager = gameServiceManager;
            _facebookManager = facebookManager;
            _serverManager = serverManager;
            _optionsManager = optionsManager;
            _storageManager = storageManager;
            _eventRaiser = eventRaiser;
            _serializer = serializer;
        }

        /// <summary>
        /// Each call returns a separate instance sharing the same injected services.
        /// </summary>
        public IAuthenticateManager Create()
        {
            return new MobileAuthenticateManager(_gameServiceManager, _facebookManager, _serverManager, _optionsManager, _storageManager, _eventRaiser, _serializer);
        }
    }
}
