/*
 * Fans each analytics call out to a list of other IAnalyticsManager instances, so a caller reports
 * an event once and every entry in the list receives it. The list comes in through the constructor
 * and is the only state the class holds. Each method walks the list from index 0 upward and calls
 * the method of the same name with its arguments unchanged. Nothing is buffered, filtered or
 * combined, and because every method returns void, no entry's outcome flows back to the caller.
 * Since the class is itself an IAnalyticsManager, it can stand wherever a single manager is
 * expected, including inside another such list.
 */
using System.Collections.Generic;

namespace Passage.Assets.Scripts.GameManagment
{
    public class ListAnalyticsManager : IAnalyticsManager
    {
        /// <summary>
        /// readonly fixes only which list object is held. Entries added to or removed from that
        /// same list object are still seen by the next event call.
        /// </summary>
        private readonly IList<IAnalyticsManager> _analyticsManagers;

        /// <summary>
        /// Keeps the given reference rather than copying the list. A null argument is accepted here
        /// and fails only later, with a NullReferenceException on the first event method called. An
        /// empty list turns every event into a no-op.
        /// </summary>
        public ListAnalyticsManager(IList<IAnalyticsManager> analyticsManagers)
        {
            _analyticsManagers = analyticsManagers;
        }

        /// <summary>
        /// Managers are called one after another on the caller's thread. If one throws, the
        /// exception leaves this method, and the managers after it in the list never receive this
        /// event.
        /// </summary>
        public void LifeRewardingVideoShowedEvent()
        {
            // A null entry in the list throws NullReferenceException when it is reached, which has
            // the same effect of skipping the entries after it.
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.LifeRewardingVideoShowedEvent();
            }
        }

        /// <summary>
        /// Clicked and showed are two separate calls. This class does not pair them or require that
        /// they arrive in any particular sequence.
        /// </summary>
        public void LifeRewardingVideoClickedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.LifeRewardingVideoClickedEvent();
            }
        }

        public void PrincessSkipRewardingVideoClickedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.PrincessSkipRewardingVideoClickedEvent();
            }
        }

        public void PrincessSkipRewardingVideoShowedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.PrincessSkipRewardingVideoShowedEvent();
            }
        }

        /// <summary>
        /// The level number is forwarded as given with no range check, so zero or negative values
        /// also reach every manager.
        /// </summary>
        public void LevelRewardingVideoShowedEvent(int levelNumber)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.LevelRewardingVideoShowedEvent(levelNumber);
            }
        }

        public void LevelRewardingVideoClickedEvent(int levelNumber)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.LevelRewardingVideoClickedEvent(levelNumber);
            }
        }

        /// <summary>
        /// productId is passed through untouched. A null or empty id is not rejected here, and each
        /// manager gets the same string reference.
        /// </summary>
        public void PurchaseClickedEvent(string productId)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.PurchaseClickedEvent(productId);
            }
        }

        public void PurchaseCompletedEvent(string productId)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.PurchaseCompletedEvent(productId);
            }
        }

        /// <summary>
        /// Each preloader stage has its own method. No record is kept of which stage was reported
        /// last, so repeated or out-of-order calls are forwarded exactly as they are made.
        /// </summary>
        public void PreloaderOpenedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.PreloaderOpenedEvent();
            }
        }

        public void PreloaderInitializingEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.PreloaderInitializingEvent();
            }
        }

        public void PreloaderInitializedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.PreloaderInitializedEvent();
            }
        }

        public void PreloaderServerAuthenticatingEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.PreloaderServerAuthenticatingEvent();
            }
        }

        public void PreloaderServerAuthenticatedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.PreloaderServerAuthenticatedEvent();
            }
        }

        public void PreloaderServerInitializingEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.PreloaderServerInitializingEvent();
            }
        }

        public void PreloaderServerInitializedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.PreloaderServerInitializedEvent();
            }
        }

        public void PreloaderTrailerStartEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.PreloaderTrailerStartEvent();
            }
        }

        public void PreloaderTrailerEndEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.PreloaderTrailerEndEvent();
            }
        }

        /// <summary>
        /// Screen-open events carry no arguments, so each manager only learns that the call
        /// happened. The order among managers is the list order.
        /// </summary>
        public void LevelBoardOpenedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.LevelBoardOpenedEvent();
            }
        }

        public void LevelExecutorOpenedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.LevelExecutorOpenedEvent();
            }
        }

        /// <summary>
        /// There is no check that a start came before a later completed, failed, aborted or
        /// try-again call for the same level. Each call is forwarded on its own.
        /// </summary>
        public void LevelStartedEvent(int levelNumber)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.LevelStartedEvent(levelNumber);
            }
        }

        /// <summary>
        /// All four values go to each manager in the same parameter order, with no clamping of the
        /// star count. For example, LevelCompletedEvent(3, 2, 150, true) reaches every entry as (3,
        /// 2, 150, true).
        /// </summary>
        public void LevelCompletedEvent(int levelNumber, int numberOfStars, int coins, bool hasPrincess)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.LevelCompletedEvent(levelNumber, numberOfStars, coins, hasPrincess);
            }
        }

        public void LevelFailedEvent(int levelNumber)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.LevelFailedEvent(levelNumber);
            }
        }

        public void LevelAbortedEvent(int levelNumber)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.LevelAbortedEvent(levelNumber);
            }
        }

        public void LevelTryAgainEvent(int levelNumber)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.LevelTryAgainEvent(levelNumber);
            }
        }

        public void ChallengeOpenedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.ChallengeOpenedEvent();
            }
        }

        public void ChallengeStartedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.ChallengeStartedEvent();
            }
        }

        /// <summary>
        /// Has the same shape as the level completion call but without a level number, so no
        /// per-challenge identifier is forwarded.
        /// </summary>
        public void ChallengeCompletedEvent(int numberOfStars, int coins, bool hasPrincess)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.ChallengeCompletedEvent(numberOfStars, coins, hasPrincess);
            }
        }

        public void ChallengeFailedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.ChallengeFailedEvent();
            }
        }

        public void ChallengeAbortedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.ChallengeAbortedEvent();
            }
        }

        public void ChallengeTryAgainEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.ChallengeTryAgainEvent();
            }
        }

        public void ChallengeSkipedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.ChallengeSkipedEvent();
            }
        }

        public void ChallengeDefenseLogShowedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.ChallengeDefenseLogShowedEvent();
            }
        }

        public void ChallengeRevengeEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.ChallengeRevengeEvent();
            }
        }

        public void ChallengeReplayEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.ChallengeReplayEvent();
            }
        }

        public void StoreOpenedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.StoreOpenedEvent();
            }
        }

        /// <summary>
        /// storeItemId is forwarded as the same string to each manager. No lookup against store
        /// contents happens here.
        /// </summary>
        public void StoreItemBoughtEvent(string storeItemId)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.StoreItemBoughtEvent(storeItemId);
            }
        }

        public void StoreWatchRewardingVideoClickedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.StoreWatchRewardingVideoClickedEvent();
            }
        }

        public void StoreWatchRewardingVideoShowedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.StoreWatchRewardingVideoShowedEvent();
            }
        }

        /// <summary>
        /// All five arguments are forwarded together. price stays a decimal with no conversion or
        /// rounding, and currency, receipt and signature are handed over as received without any
        /// checking.
        /// </summary>
        public void TransactionEvent(string productId, decimal price, string currency, string receipt, string signature)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.TransactionEvent(productId, price, currency, receipt, signature);
            }
        }

        public void CastleOpenedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.CastleOpenedEvent();
            }
        }

        /// <summary>
        /// propertyType is a free string and upgradeNumber an int. Both pass through without being
        /// mapped to any enum or range.
        /// </summary>
        public void CastleUpgradeEvent(string propertyType, int upgradeNumber)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.CastleUpgradeEvent(propertyType, upgradeNumber);
            }
        }

        public void CastleUpgradeCooldownEvent(string propertyType, int upgradeNumber)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.CastleUpgradeCooldownEvent(propertyType, upgradeNumber);
            }
        }

        /// <summary>
        /// vaultCapacity is forwarded without validation, so a zero or negative value reaches every
        /// manager.
        /// </summary>
        public void CastleGoldClaimedEvent(int vaultCapacity)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.CastleGoldClaimedEvent(vaultCapacity);
            }
        }

        public void CastleInventoryOpenedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.CastleInventoryOpenedEvent();
            }
        }

        /// <summary>
        /// Gems and coins stay separate arguments and are not summed. For example,
        /// CastleInventoryUsedEvent(5, 0) still forwards the zero coins value to each entry.
        /// </summary>
        public void CastleInventoryUsedEvent(int gemsUsed, int coinsUsed)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.CastleInventoryUsedEvent(gemsUsed, coinsUsed);
            }
        }

        public void CastlePrincessChambersOpenedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.CastlePrincessChambersOpenedEvent();
            }
        }

        public void CastlePrincessAwakeEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.CastlePrincessAwakeEvent();
            }
        }

        public void CastlePrincessAwakeDoneEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.CastlePrincessAwakeDoneEvent();
            }
        }

        public void CastlePrincesCooldown()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.CastlePrincesCooldown();
            }
        }

        public void CastlePrincesSlotUnlockedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.CastlePrincesSlotUnlockedEvent();
            }
        }

        public void CastleLeaderboardOpenedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.CastleLeaderboardOpenedEvent();
            }
        }

        public void CastleAchievementsOpenedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.CastleAchievementsOpenedEvent();
            }
        }

        public void OptionsOpenedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.OptionsOpenedEvent();
            }
        }

        public void OptionsAboutOpenedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.OptionsAboutOpenedEvent();
            }
        }

        /// <summary>
        /// isOn is forwarded as given. Toggling on and then off produces two calls to each manager,
        /// true and then false.
        /// </summary>
        public void OptionsMusicChangedEvent(bool isOn)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.OptionsMusicChangedEvent(isOn);
            }
        }

        public void OptionsSoundChangedEvent(bool isOn)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.OptionsSoundChangedEvent(isOn);
            }
        }

        public void OptionsFacebookChangedEvent(bool isOn)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.OptionsFacebookChangedEvent(isOn);
            }
        }

        public void OptionsGameServiceChangedEvent(bool isOn)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.OptionsGameServiceChangedEvent(isOn);
            }
        }

        public void EditorOpenedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.EditorOpenedEvent();
            }
        }

        /// <summary>
        /// itemId is passed unchanged. Unlike the store purchase, this has its own method, so the
        /// two kinds of purchase stay distinct for each receiver.
        /// </summary>
        public void EditorBuyItemEvent(string itemId)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.EditorBuyItemEvent(itemId);
            }
        }

        public void EditorSaveEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.EditorSaveEvent();
            }
        }

        public void RewardingVideoClickedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.RewardingVideoClickedEvent();
            }
        }

        public void RewardingVideoShowedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.RewardingVideoShowedEvent();
            }
        }

        /// <summary>
        /// Start and showed are reported through separate calls. Nothing here links one to the
        /// other.
        /// </summary>
        public void InterstitialStartEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.InterstitialStartEvent();
            }
        }

        public void InterstitialShowedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.InterstitialShowedEvent();
            }
        }

        /// <summary>
        /// boostName is a plain string forwarded as is. Bought and used are independent calls with
        /// no count kept here.
        /// </summary>
        public void BoostBoughtEvent(string boostName)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.BoostBoughtEvent(boostName);
            }
        }

        public void BoostUsedEvent(string boostName)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.BoostUsedEvent(boostName);
            }
        }

        /// <summary>
        /// Uses an index loop instead of foreach. Count is read again before every pass, and each
        /// entry is fetched through the list indexer. With an unchanged list, entries 0 to Count -
        /// 1 are called, the same as the enumerating methods.
        /// </summary>
        public void ShowWindowEvent(string windowName)
        {
            for (int i = 0; i < _analyticsManagers.Count; i++ )
            {
                _analyticsManagers[i].ShowWindowEvent(windowName);
            }
        }

        public void HideWindowEvent(string windowName)
        {
            for (int i = 0; i < _analyticsManagers.Count; i++)
            {
                _analyticsManagers[i].HideWindowEvent(windowName);
            }
        }

        public void ShowNarratorEvent(string narratorName)
        {
            for (int i = 0; i < _analyticsManagers.Count; i++)
            {
                _analyticsManagers[i].ShowNarratorEvent(narratorName);
            }
        }

        public void HideNarratorEvent(string narratorName)
        {
            for (int i = 0; i < _analyticsManagers.Count; i++)
            {
                _analyticsManagers[i].HideNarratorEvent(narratorName);
            }
        }

        /// <summary>
        /// stepName is forwarded unchanged to every entry. An exception from one entry stops the
        /// loop, just as it does in the foreach methods.
        /// </summary>
        public void ExecuteFtuxStep(string stepName)
        {
            for (int i = 0; i < _analyticsManagers.Count; i++)
            {
                _analyticsManagers[i].ExecuteFtuxStep(stepName);
            }
        }

        public void PerformFtuxAction(string actionName)
        {
            for (int i = 0; i < _analyticsManagers.Count; i++)
            {
                _analyticsManagers[i].PerformFtuxAction(actionName);
            }
        }

        public void ReviewUiClickedEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.ReviewUiClickedEvent();
            }
        }

        public void ReviewUiClickedLaterEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.ReviewUiClickedLaterEvent();
            }
        }

        public void DoorsOpenEvent()
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.DoorsOpenEvent();
            }
        }

        /// <summary>
        /// No range check is made on princessRank, and each manager receives the same int.
        /// </summary>
        public void DoorsPrincessReward(int princessRank)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.DoorsPrincessReward(princessRank);
            }
        }

        public void DoorsCoinsReward(int coinsValue)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.DoorsCoinsReward(coinsValue);
            }
        }

        /// <summary>
        /// The three leaderboard switch methods share the index-loop form, and each forwards its
        /// string unchanged.
        /// </summary>
        public void LeaderboardsCategorySwitch(string categoryName)
        {
            for (int i = 0; i < _analyticsManagers.Count; i++)
            {
                _analyticsManagers[i].LeaderboardsCategorySwitch(categoryName);
            }
        }

        public void LeaderboardsRotationSwitchInAttack(string rotationName)
        {
            for (int i = 0; i < _analyticsManagers.Count; i++)
            {
                _analyticsManagers[i].LeaderboardsRotationSwitchInAttack(rotationName);
            }
        }

        public void LeaderboardsRotationSwitchInDefense(string rotationName)
        {
            for (int i = 0; i < _analyticsManagers.Count; i++)
            {
                _analyticsManagers[i].LeaderboardsRotationSwitchInDefense(rotationName);
            }
        }



        /// <summary>
        /// Takes the exception as a string rather than an Exception object, so callers must format
        /// it first. If a manager throws while logging, that exception propagates to the caller
        /// like any other event here.
        /// </summary>
        public void LogException(string exception)
        {
            foreach (var analyticsManager in _analyticsManagers)
            {
                analyticsManager.LogException(exception);
            }
        }
    }
}
