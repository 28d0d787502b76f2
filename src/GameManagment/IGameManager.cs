/*
 * Declares the central access point to the game's subsystems. Each property returns one manager
 * interface, so callers reach storage, levels, economy, services and navigation through this one
 * object. Startup progress is reported through three pairs of events (general, server and
 * authentication), each pair with a starting event and a finished event.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Enums;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IGameManager
    {
        event EventHandler<EventArgs> OnInitializing;
        event EventHandler<EventArgs> OnInitialized;

        event EventHandler<EventArgs> OnServerInitializing;
        event EventHandler<EventArgs> OnServerInitialized;

        event EventHandler<EventArgs> OnAuthenticating;
        event EventHandler<EventArgs> OnAuthenticated;

        IEventRaiser EventRaiser { get; }

        IStoreManager Store { get; }

        /// <summary>
        /// These two properties share the IStorageManager type, one for plain storage and one for
        /// secure storage. Callers choose between them by property, not by type.
        /// </summary>
        IStorageManager Storage { get; }
        IStorageManager SecureStorage { get; }

        /// <summary>
        /// Level handling is split across eight interfaces grouped here, with the booster manager
        /// listed further down.
        /// </summary>
        ILevelManager Level { get; }
        ILevelPointManager LevelPoint { get; }
        ILevelParameterManager LevelParameter { get; }
        ILevelExperienceManager LevelExperience { get; }
        ILevelPassRewardManager LevelPassReward { get; }
        ILevelLeaderboardManager LevelLeaderboard { get; }
        ILevelCoinsManager LevelCoins { get; }
        ILevelCompleteManager LevelComplete { get; }

        IOptionsManager Options { get; }
        IServerManager Server { get; }
        IInventoryManager Inventory { get; }
        IAttributeManager Attribute { get; }
        /// <summary>
        /// The life manager is exposed under the name Life, although its type is
        /// ILifeRecycleManager.
        /// </summary>
        ILifeRecycleManager Life { get; }
        IGameServiceManager GameService { get; }
        IFacebookManager Fb { get; }
        IFriendManager Friend { get; }
        IAnalyticsManager Analytics { get; }
        IAdvertisementManager Advertisement { get; }
        IPrincessManager Princess { get; }
        IConfigManager Config { get; }

        IDefenseLogManager DefenseLog { get; }

        IStoreTakerManager StoreTaker { get; }

        INavigationManager Navigation { get; }

        IPlayerCustomizationShopManager PlayerCustomizationShop { get; }

        ITimeManager Time { get; }

        IGameNotificationManager Notification { get; }

        IVaultManager Vault { get; }

        IDailyRewardingManager DailyRewarding { get; }

        ILocalizationManager Localization { get; }

        IServerSynchronizationManager ServerSync { get; }

        /// <summary>
        /// Serves general leaderboards, separate from the per-level LevelLeaderboard above.
        /// </summary>
        ILeaderboardManager Leaderboard { get; }

        IAuthenticateManager Auth { get; }

        IVersionManager Version { get; }

        IModuleManager Module { get; }

        IPlayerManager Player { get; }

        IPlatformManager Platform { get; }

        IShopManager Shop { get; }

        IWelcomeOfferManager WelcomeOffer { get; }

        ILevelBoosterManager LevelBooster { get; }

        IRatingAppManager RatingApp { get; }
    }
}
