using Passage.Assets.Scripts.GameManagment.Enums;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// Used to store analytic data.
    /// </summary>
    public interface IAnalyticsManager
    {
        /// <summary>
        /// This event occurs first when the preloader opens
        /// </summary>
        void PreloaderOpenedEvent();

        /// <summary>
        /// This event is fired when preloader start initializing
        /// </summary>
        void PreloaderInitializingEvent();

        /// <summary>
        /// This event is fired when preloader is initialized
        /// </summary>
        void PreloaderInitializedEvent();

        /// <summary>
        /// This event is fired when preloader start server authentication
        /// </summary>
        void PreloaderServerAuthenticatingEvent();

        /// <summary>
        /// This event is fired when preloader is server authenticated
        /// </summary>
        void PreloaderServerAuthenticatedEvent();

        /// <summary>
        /// This event is fired when preloader is server initializing
        /// </summary>
        void PreloaderServerInitializingEvent();

        /// <summary>
        /// This event is fired when preloader is server initialized
        /// </summary>
        void PreloaderServerInitializedEvent();
        
        /// <summary>
        /// This event is fired when preloader start trailer
        /// </summary>
        void PreloaderTrailerStartEvent();

        /// <summary>
        /// This event is fired when preloader end trailer
        /// </summary>
        void PreloaderTrailerEndEvent();

        /// <summary>
        /// This event is fired when level board is opened
        /// </summary>
        void LevelBoardOpenedEvent();

        /// <summary>
        /// This event is fired when level executor is opened
        /// </summary>
        void LevelExecutorOpenedEvent();

        /// <summary>
        /// This event is fired when editor is opened
        /// </summary>
        void EditorOpenedEvent();

        /// <summary>
        /// This event is fired when castle is opened
        /// </summary>
        void CastleOpenedEvent();

        /// <summary>
        /// This event is fired when rewarded video is showed
        /// </summary>
        void LifeRewardingVideoShowedEvent();

        /// <summary>
        /// This event is fired when rewarded video button is clicked
        /// </summary>
        void LifeRewardingVideoClickedEvent();

        /// <summary>
        /// This event is fired when rewarded level video is showed
        /// </summary>
        void LevelRewardingVideoShowedEvent(int levelNumber);

        /// <summary>
        /// This event is fired when rewarded level video button is clicked
        /// </summary>
        void LevelRewardingVideoClickedEvent(int levelNumber);

        /// <summary>
        /// This event is fired when princess skip rewarded video button is clicked
        /// </summary>
        void PrincessSkipRewardingVideoClickedEvent();

        /// <summary>
        /// This event is fired when princess skip rewarded video is showed
        /// </summary>
        void PrincessSkipRewardingVideoShowedEvent();

        /// <summary>
        /// This event is fired when product purchase button is clicked in store
        /// </summary>
        void PurchaseClickedEvent(string productId);

        /// <summary>
        /// This event is fired when product purchase is completed
        /// </summary>
        void PurchaseCompletedEvent(string productId);

        /// <summary>
        /// This event is fired when level start is clicked in level board
        /// </summary>
        void LevelStartedEvent(int levelNumber);

        /// <summary>
        /// This event is fired when level is completed
        /// </summary>
        void LevelCompletedEvent(int levelNumber, int numberOfStars, int coins, bool hasPrincess);

        /// <summary>
        /// This event is fired when level is failed
        /// </summary>
        void LevelFailedEvent(int levelNumber);

        /// <summary>
        /// This event is fired when level is aborted
        /// </summary>
        void LevelAbortedEvent(int levelNumber);

        /// <summary>
        /// This event is fired when level is try again
        /// </summary>
        void LevelTryAgainEvent(int levelNumber);

        /// <summary>
        /// This event is fired when challenge is opened
        /// </summary>
        void ChallengeOpenedEvent();

        /// <summary>
        /// This event is fired when challenge is started
        /// </summary>
        void ChallengeStartedEvent();

        /// <summary>
        /// This event is fired when challenge is completed
        /// </summary>
        void ChallengeCompletedEvent(int numberOfStars, int coins, bool hasPrincess);

        /// <summary>
        /// This event is fired when challenge is failed
        /// </summary>
        void ChallengeFailedEvent();

        /// <summary>
        /// This event is fired when challenge is aborted
        /// </summary>
        void ChallengeAbortedEvent();

        /// <summary>
        /// This event is fired when challenge is try again
        /// </summary>
        void ChallengeTryAgainEvent();

        /// <summary>
        /// This event is fired when challenge is skipped
        /// </summary>
        void ChallengeSkipedEvent();

        /// <summary>
        /// This event is fired when challenge defense log is showed.
        /// </summary>
        void ChallengeDefenseLogShowedEvent();

        /// <summary>
        /// This event is fired when challenge defence log revenge button is clicked.
        /// </summary>
        void ChallengeRevengeEvent();

        /// <summary>
        /// This event is fired when challenge is replayed.
        /// </summary>
        void ChallengeReplayEvent();

        /// <summary>
        /// This event is fired when store is opened
        /// </summary>
        void StoreOpenedEvent();

        /// <summary>
        /// This event is fired when store item is bought
        /// </summary>
        void StoreItemBoughtEvent(string storeItemId);

        /// <summary>
        /// This event is fired when store rewarding video is clicked
        /// </summary>
        void StoreWatchRewardingVideoClickedEvent();

        /// <summary>
        /// This event is fired when store rewarding video is showed
        /// </summary>
        void StoreWatchRewardingVideoShowedEvent();

        /// <summary>
        /// This event is fired when product transaction occurs
        /// </summary>
        void TransactionEvent(string productId, decimal price, string currency, string receipt, string signature);

        /// <summary>
        /// This event is fired when castle upgrade occurs
        /// </summary>
        void CastleUpgradeEvent(string propertyType, int upgradeNumber);

        /// <summary>
        /// This event is fired when castle upgrade occurs and cooldown is used
        /// </summary>
        void CastleUpgradeCooldownEvent(string propertyType, int upgradeNumber);

        /// <summary>
        /// This event is fired when castle gold is claimed
        /// </summary>
        void CastleGoldClaimedEvent(int vaultCapacity);

        /// <summary>
        /// This event is fired when castle inventory is opened
        /// </summary>
        void CastleInventoryOpenedEvent();

        /// <summary>
        /// This event is fired when castle inventory is used
        /// </summary>
        /// <param name="gemsUsed">gems used</param>
        /// <param name="coinsUsed">coins used</param>
        void CastleInventoryUsedEvent(int gemsUsed, int coinsUsed);

        /// <summary>
        /// This event is fired when castle princess chambers is opened.
        /// </summary>
        void CastlePrincessChambersOpenedEvent();

        /// <summary>
        /// This event is fired when princess is awaken.
        /// </summary>
        void CastlePrincessAwakeEvent();

        /// <summary>
        /// This event is fired when princess awakening is finished.
        /// </summary>
        void CastlePrincessAwakeDoneEvent();

        /// <summary>
        /// This event is fired when princess cooldown is used.
        /// </summary>
        void CastlePrincesCooldown();

        /// <summary>
        /// This event is fired when new princess slot is unlocked.
        /// </summary>
        void CastlePrincesSlotUnlockedEvent();

        /// <summary>
        /// This event is fired when leaderboard is opened.
        /// </summary>
        void CastleLeaderboardOpenedEvent();

        /// <summary>
        /// This event is fired when achievements is opened.
        /// </summary>
        void CastleAchievementsOpenedEvent();

        /// <summary>
        /// This event is fired when options is opened.
        /// </summary>
        void OptionsOpenedEvent();

        /// <summary>
        /// This event is fired when options about is opened.
        /// </summary>
        void OptionsAboutOpenedEvent();

        /// <summary>
        /// This event is fired when option music is changed
        /// </summary>
        void OptionsMusicChangedEvent(bool isOn);

        /// <summary>
        /// This event is fired when option sound is changed
        /// </summary>
        void OptionsSoundChangedEvent(bool isOn);

        /// <summary>
        /// This event is fired when option facebook is changed
        /// </summary>
        void OptionsFacebookChangedEvent(bool isOn);

        /// <summary>
        /// This event is fired when option game service is changed
        /// </summary>
        void OptionsGameServiceChangedEvent(bool isOn);

        /// <summary>
        /// This event is fired when editor buy item occurs
        /// </summary>
        void EditorBuyItemEvent(string itemId);

        /// <summary>
        /// This event is fired when editor save level occurs
        /// </summary>
        void EditorSaveEvent();

        /// <summary>
        /// This event is fired when rewarding video user clicked
        /// </summary>
        void RewardingVideoClickedEvent();

        /// <summary>
        /// This event is fired when rewarding video is showed
        /// </summary>
        void RewardingVideoShowedEvent();

        /// <summary>
        /// This event is fired when interstitial video is started
        /// </summary>
        void InterstitialStartEvent();

        /// <summary>
        /// This event is fired when interstitial video is showed
        /// </summary>
        void InterstitialShowedEvent();

        /// <summary>
        /// This event is fired when one of boosts is bought.
        /// </summary>
        /// <param name="boostName"></param>
        void BoostBoughtEvent(string boostName);

        /// <summary>
        /// This event is fired when one of boosts is used.
        /// </summary>
        /// <param name="boostName"></param>
        void BoostUsedEvent(string boostName);

        /// <summary>
        /// This event is firred when one of window is showed.
        /// </summary>
        /// <param name="windowName">Name of the window</param>
        void ShowWindowEvent(string windowName);

        /// <summary>
        /// This event is firred when one of window is hide.
        /// </summary>
        /// <param name="windowName">Name of the window</param>
        void HideWindowEvent(string windowName);

        /// <summary>
        /// This event is firred when one of narrator is showed.
        /// </summary>
        /// <param name="narratorName">Name of the narrator</param>
        void ShowNarratorEvent(string narratorName);

        /// <summary>
        /// This event is firred when one of narrator is hide.
        /// </summary>
        /// <param name="narratorName">Name of the narrator</param>
        void HideNarratorEvent(string narratorName);

        /// <summary>
        /// This event is firred when ftux step is executed.
        /// </summary>
        /// <param name="stepName"></param>
        void ExecuteFtuxStep(string stepName);

        /// <summary>
        /// This event is firred when ftux action is performed.
        /// </summary>
        /// <param name="actionName"></param>
        void PerformFtuxAction(string actionName);

        /// <summary>
        /// This event is fired when review UI clicked.
        /// </summary>
        void ReviewUiClickedEvent();

        /// <summary>
        /// This event is fired when review UI clicked later.
        /// </summary>
        void ReviewUiClickedLaterEvent();

        /// <summary>
        /// This event is fired when doors are open.
        /// </summary>
        void DoorsOpenEvent();

        /// <summary>
        /// This event is fired when doors princess reward.
        /// </summary>
        void DoorsPrincessReward(int princessRank);

        /// <summary>
        /// This event is fired when doors coins reward.
        /// </summary>
        void DoorsCoinsReward(int coinsValue);

        /// <summary>
        /// This event is firred when the leaderboards category is switched.
        /// </summary>
        void LeaderboardsCategorySwitch(string categoryName);

        /// <summary>
        /// This event is firred when the leaderboards rotation is switched in attack category.
        /// </summary>
        void LeaderboardsRotationSwitchInAttack(string rotationName);

        /// <summary>
        /// This event is firred when the leaderboards rotation is switched in defense category.
        /// </summary>
        void LeaderboardsRotationSwitchInDefense(string rotationName);

        /// <summary>
        /// This event is fired when exception is occurred.
        /// </summary>
        /// <param name="exception">exception message</param>
        void LogException(string exception);
    }
}
