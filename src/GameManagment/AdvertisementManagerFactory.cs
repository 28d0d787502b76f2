/*
 * Builds the game's ad manager by creating one Fyber, one AdMob and one null manager and wrapping
 * them in GameAdvertisementManager with the stored services.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public class AdvertisementManagerFactory
    {
        private readonly IOptionsManager _optionsManager;
        private readonly IServerManager _serverManager;
        private readonly IStorageManager _storageManager;
        private readonly IConfigManager _configManager;
        private readonly ILevelManager _levelManager;
        private readonly IAnalyticsManager _analyticsManager;
        private readonly IEventRaiser _eventRaiser;

        public AdvertisementManagerFactory(IOptionsManager optionsManager, IStorageManager storageManager, IConfigManager configManager, ILevelManager levelManager, IServerManager serverManager, IAnalyticsManager analyticsManager, IEventRaiser eventRaiser)
        {
            _optionsManager = optionsManager;
            _storageManager = storageManager;
            _configManager = configManager;
            _levelManager = levelManager;
            _serverManager = serverManager;
            _analyticsManager = analyticsManager;
            _eventRaiser = eventRaiser;
        }

        public IAdvertisementManager Create()
        {
            var fyberAdvertisementManager = new FyberAdvertisementManager(_serverManager, _analyticsManager, _eventRaiser);
            var admobAdvertisementManager = new AdmobAdvertisementManager(_eventRaiser);
            var nullAdvertisementManager = new NullAdvertisementManager();

            // Argument order sets the roles. Fyber is the primary for both ad kinds, AdMob is the
            // interstitial fallback, and the null manager is the rewarded-video fallback. The null
            // manager never reports a video available, so rewarded videos can only come from
            // Fyber.
            return new GameAdvertisementManager(fyberAdvertisementManager, admobAdvertisementManager, nullAdvertisementManager, _storageManager, _configManager, _levelManager, _optionsManager, _eventRaiser);
        }
    }
}
