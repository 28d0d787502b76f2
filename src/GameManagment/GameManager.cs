/*
 * Builds the game's single graph of managers and hands it out through a lazily created static
 * instance. The private constructor creates each manager after the managers it takes, passing
 * already-built ones into later constructors; every property has a private setter and is assigned
 * only there. Three choices are made while building: the config source by the dev version flag,
 * the game service by runtime platform and the authentication manager by the mobile version flag.
 * The six Raise methods forward this class's startup events through the shared event raiser, which
 * is obtained before any manager is built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// Creates every manager once, wires them to each other and raises the startup events that
    /// GameManagerInitializerBehavior drives. Built on first access of Instance.
    /// </summary>
    public class GameManager : IGameManager
    {
        /// <summary>
        /// Null until the first Instance read runs the constructor, which assigns this field
        /// itself.
        /// </summary>
        private static GameManager _instance;

        /// <summary>
        /// Profile pictures already downloaded, by player id.
        /// </summary>
        public static readonly Dictionary<string, Texture2D> ProfileTextures = new Dictionary<string, Texture2D>();

        /// <summary>
        /// The first read builds the whole manager graph, so that read pays for every constructor
        /// below; later reads only test for null and return the stored object.
        /// </summary>
        public static GameManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The result of new is not kept here because the constructor stores itself in
                    // _instance as its first step; a manager that reads Instance while it is being
                    // built gets the partly built object, whose properties below that manager are
                    // still null.
                    new GameManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// These events are raised only through the Raise methods at the end of the class; the
        /// constructor raises none of them.
        /// </summary>
        public event EventHandler<EventArgs> OnInitializing;
        public event EventHandler<EventArgs> OnInitialized;
        public event EventHandler<EventArgs> OnServerInitializing;
        public event EventHandler<EventArgs> OnServerInitialized;
        public event EventHandler<EventArgs> OnAuthenticating;
        public event EventHandler<EventArgs> OnAuthenticated;

        private GameManager()
        {
            // Set first, so a manager that reads Instance while being built gets this one.
            _instance = this;

            // Taken from its own singleton before anything else, since many managers below receive
            // it in their constructors.
            EventRaiser = Passage.Assets.Scripts.EventRaiser.Instance;
            // Built early because analytics, options, store, level and others take it, and the
            // Config and Auth choices below read its flags.
            Version = new VersionManager();
            Platform = new PlatformManager();
            Serializer = new JsonSerializer();
            Storage = new StorageManager();
            SecureStorage = new SecuredStorageManager(EventRaiser);

            // GameAnalytics is kept as its own concrete property as well as being an entry of the
            // analytics list, so store, level and booster code receive it directly while others
            // receive the combined list.
            GameAnalytics = new GameAnalyticsManager(Version);
            Analytics = new ListAnalyticsManager(new List<IAnalyticsManager> { new AnalyticsManager(Version), GameAnalytics });

            // Server must come before Time, which is built on it, and before every later manager
            // that takes it.
            Server = new ServerManager(Serializer, EventRaiser);
            Time = new TimeManager(Server);
            // Dev builds get a fake config that takes no storage; other builds read config through
            // storage. The cast gives the conditional operator a common type.
            Config = Version.DevVersion ? (IConfigManager)new FakeConfigManager() : new ConfigManager(Storage);
            Options = new OptionsManager(Storage, Version, EventRaiser);
            Localization = new LocalizationManager();

            // The Android notification implementation is created here on every platform; the game
            // notification manager wraps it with options and time, and castle, life, vault and
            // princess take that wrapper.
            NotificationService = new AndroidNotificationManager(Time, Storage, Serializer);
            Notification = new GameNotificationManager(NotificationService, Options, Time);

            // store -> attribute -> castle -> life -> store: the castle gets life after both exist.
            Castle = new CastleManager(Serializer, Storage, Version, Time, Notification);
            Attribute = new AttributeManager(Castle, Config);
            Store = new StoreManager(SecureStorage, Attribute, Version, Config, GameAnalytics, EventRaiser);
            Life = new LifeRecycleManager(Store, Storage, Attribute, Time, Version, Notification);
            // Without this call the castle would have no life recycling manager, since Life could
            // not exist yet when Castle was constructed.
            Castle.SetLifeRecycleManager(Life);
            Vault = new VaultManager(Storage, Time, Castle, Store, Notification);

            // Level is taken by module, leaderboard, achievement, player, completion,
            // advertisement and server sync managers below, so it must stay above all of them.
            Level = new LevelManager(EventRaiser, Serializer, Storage, Server, Store, Version, Config, GameAnalytics);
            Module = new ModuleManager(Level);
            LevelParameter = new LevelParameterManager();
            LevelPoint = new LevelPointManager(LevelParameter);
            LevelExperience = new LevelExperienceManager(Store, Config);
            LevelCoins = new LevelCoinsManager(Storage, Store);
            LevelBooster = new LevelBoosterManager(Storage, Store, Analytics, Config, EventRaiser);

            // Princess balance precedes princess, pass rewards, wake-up rewards and server sync,
            // which all take it.
            PrincessBalance = new PrincessBalanceManager(Serializer, Config, Storage);
            Princess = new PrincessManager(Serializer, Storage, Time, Notification, PrincessBalance, EventRaiser);
            LevelPassReward = new LevelPassRewardManager(Store, Storage, Princess, Version, PrincessBalance, Serializer);
            PlayerCustomizationShop = new PlayerCustomizationShopManager(Serializer, Storage, EventRaiser);
            Inventory = new InventoryManager(Storage, Serializer, Time, Version);
            // Needs Inventory and the customization shop, so both are created before this line.
            PrincessWakeUpReward = new PrincessWakeUpRewardManager(PrincessBalance, Inventory, PlayerCustomizationShop, Store, Version);
            Offer = new OfferManager(Store, Inventory, Storage);
            OneTimeAction = new OneTimeActionManager(Storage, EventRaiser);

            Fb = new FacebookManager(Config, EventRaiser);
            Friend = new FriendManager(Server, Storage, Serializer);
            // iPhone players get Game Center; every other runtime platform gets the Steam service.
            // The cast again gives the conditional a common type.
            GameService = Application.platform == RuntimePlatform.IPhonePlayer
                ? (IGameServiceManager)new GameCenterManager(Options, Storage, EventRaiser)
                : new SteamServiceManager(Options, EventRaiser);
            // One object serves as both Achievement and AchievementMapper, so the two properties
            // share its state.
            var achievementManager = new AchievementManager(GameService, Princess, EventRaiser);
            Achievement = achievementManager;
            AchievementMapper = achievementManager;
            AchievementDispatcher = new AchievementDispatcher(Achievement, Level, Princess, PlayerCustomizationShop, Server);

            Leaderboard = new LeaderboardManager(Server, Storage, Time, Serializer, EventRaiser, Platform);
            LevelLeaderboard = new LevelLeaderboardManager(EventRaiser, Serializer, Storage, Server, Level, Fb);
            EconomySync = new EconomySyncManager(Storage, Serializer, Server, Store, Princess, Castle);
            // Player takes store, customization shop, level, economy sync, vault, platform, castle
            // and leaderboard, so it comes after all of them, and LevelComplete in turn after
            // Player.
            Player = new PlayerManager(Store, PlayerCustomizationShop, Level, EconomySync, Vault, Platform, Castle, Leaderboard);
            LevelComplete = new LevelCompleteManager(Level, LevelPoint, LevelExperience, LevelCoins, Player, Server, Config);

            PlayerStatistics = new PlayerStatisticsManager(Server, Storage);
            DefenseStatistics = new DefenseStatisticsManager(PlayerStatistics);
            DefenseLog = new DefenseLogManager(Vault, Princess, Storage, Server);
            DailyRewarding = new DailyRewardingManager(Store, Storage, Time, Config);
            RatingApp = new RatingAppManager(Storage, Config);

            // IAP precedes Shop and WelcomeOffer, and Shop precedes StoreTaker.
            IAP = new UnityIAPManager(Analytics, Storage, Server, Serializer, EventRaiser);
            Shop = new ShopManager(IAP, Store, Storage, Serializer, EventRaiser);
            WelcomeOffer = new WelcomeOfferManager(IAP, Store, LevelBooster, Storage, Time, Serializer, EventRaiser);
            StoreTaker = new StoreTakerManager(Store, Shop);
            // Only the factory's Create result is stored; the factory itself is not kept.
            Advertisement = new AdvertisementManagerFactory(Options, Storage, Config, Level, Server, Analytics, EventRaiser).Create();

            // Mobile builds take their authentication manager from a factory over the game service
            // and Facebook; other builds use the PC manager, which needs only server, event raiser
            // and serializer.
            Auth = Version.MobileVersion
                ? new AuthenticateManagerFactory(GameService, Fb, Server, Options, Storage, EventRaiser, Serializer).Create()
                : new PcAuthenticateManager(Server, EventRaiser, Serializer);
            // Built near the end because it takes config, level, inventory, customization shop,
            // castle, princess balance, pass rewards, IAP and shop.
            ServerSync = new ServerSynchronizationManager(Config, Level, Inventory, PlayerCustomizationShop, Castle, PrincessBalance, LevelPassReward, IAP, Shop);
            Navigation = new NavigationManager();
        }

        public IEventRaiser EventRaiser { get; private set; }
        public IStoreManager Store { get; private set; }
        public IStorageManager Storage { get; private set; }
        public IStorageManager SecureStorage { get; private set; }
        public ILevelManager Level { get; private set; }
        public ILevelPointManager LevelPoint { get; private set; }
        public ILevelParameterManager LevelParameter { get; private set; }
        public ILevelExperienceManager LevelExperience { get; private set; }
        public ILevelPassRewardManager LevelPassReward { get; private set; }
        public ILevelLeaderboardManager LevelLeaderboard { get; private set; }
        public ILevelCoinsManager LevelCoins { get; private set; }
        public ILevelCompleteManager LevelComplete { get; private set; }
        public IOptionsManager Options { get; private set; }
        public IServerManager Server { get; private set; }
        public IInventoryManager Inventory { get; private set; }
        public IAttributeManager Attribute { get; private set; }
        public ILifeRecycleManager Life { get; private set; }
        public IGameServiceManager GameService { get; private set; }
        public IFacebookManager Fb { get; private set; }
        public IFriendManager Friend { get; private set; }
        public IAnalyticsManager Analytics { get; private set; }
        public IAdvertisementManager Advertisement { get; private set; }
        public IPrincessManager Princess { get; private set; }
        public IConfigManager Config { get; private set; }
        public IDefenseLogManager DefenseLog { get; private set; }
        public IStoreTakerManager StoreTaker { get; private set; }
        public INavigationManager Navigation { get; private set; }
        public IPlayerCustomizationShopManager PlayerCustomizationShop { get; private set; }
        public ITimeManager Time { get; private set; }
        public IGameNotificationManager Notification { get; private set; }
        public IVaultManager Vault { get; private set; }
        public IDailyRewardingManager DailyRewarding { get; private set; }
        public ILocalizationManager Localization { get; private set; }
        public IServerSynchronizationManager ServerSync { get; private set; }
        public ILeaderboardManager Leaderboard { get; private set; }
        public IAuthenticateManager Auth { get; private set; }
        public IVersionManager Version { get; private set; }
        public IModuleManager Module { get; private set; }
        public IPlayerManager Player { get; private set; }
        public IPlatformManager Platform { get; private set; }
        public IShopManager Shop { get; private set; }
        public IWelcomeOfferManager WelcomeOffer { get; private set; }
        public ILevelBoosterManager LevelBooster { get; private set; }
        public IRatingAppManager RatingApp { get; private set; }

        public IAchievementManager Achievement { get; private set; }
        public IAchievementMapper AchievementMapper { get; private set; }
        public ICastleManager Castle { get; private set; }
        public IDefenseStatisticsManager DefenseStatistics { get; private set; }
        public IPlayerStatisticsManager PlayerStatistics { get; private set; }
        public IPrincessBalanceManager PrincessBalance { get; private set; }
        public IPrincessWakeUpRewardManager PrincessWakeUpReward { get; private set; }
        public ISerializer Serializer { get; private set; }

        /// <summary>
        /// Managers that only other managers and the initializer use.
        /// </summary>
        public GameAnalyticsManager GameAnalytics { get; private set; }
        public IIAPManager IAP { get; private set; }
        public IEconomySyncManager EconomySync { get; private set; }
        public INotificationManager NotificationService { get; private set; }
        public IOneTimeActionManager OneTimeAction { get; private set; }
        public IOfferManager Offer { get; private set; }
        public AchievementDispatcher AchievementDispatcher { get; private set; }

        /// <summary>
        /// Each Raise method hands the matching event and a factory for empty args to the event
        /// raiser; nothing in this class enforces any order among the six calls.
        /// </summary>
        public void RaiseInitializing() { EventRaiser.RaiseEvent(OnInitializing, () => new EventArgs()); }
        public void RaiseInitialized() { EventRaiser.RaiseEvent(OnInitialized, () => new EventArgs()); }
        public void RaiseServerInitializing() { EventRaiser.RaiseEvent(OnServerInitializing, () => new EventArgs()); }
        public void RaiseServerInitialized() { EventRaiser.RaiseEvent(OnServerInitialized, () => new EventArgs()); }
        public void RaiseAuthenticating() { EventRaiser.RaiseEvent(OnAuthenticating, () => new EventArgs()); }
        public void RaiseAuthenticated() { EventRaiser.RaiseEvent(OnAuthenticated, () => new EventArgs()); }
    }
}
