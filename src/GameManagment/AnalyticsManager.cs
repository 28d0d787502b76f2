/*
 * Turns game actions into Unity Analytics custom events with fixed names and small key/value
 * payloads. Each public method picks an event name, usually prefixed with a category through
 * GetCustomEventName (for example Story_LevelStarted). It builds a parameter dictionary with one
 * of the Get...Data helpers and hands both to CustomEvent. CustomEvent is the single gate and
 * sends nothing while the version manager reports a dev version. Purchases with price and receipt
 * go through Analytics.Transaction instead, which that gate does not cover.
 */
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment;
using UnityEngine.Analytics;
using Object = UnityEngine.Object;

namespace Passage.Assets.Scripts.GameManagment
{
	public class AnalyticsManager : IAnalyticsManager
	{
		/// <summary>
		/// Consulted on every custom event to suppress sending in dev builds; transactions do not
		/// consult it.
		/// </summary>
		private readonly IVersionManager _versionManager;

		public AnalyticsManager(IVersionManager versionManager)
		{
			_versionManager = versionManager;
		}

		public void LifeRewardingVideoShowedEvent()
		{
			LifeRewardingVideoEvent("Showed");
		}

		public void LifeRewardingVideoClickedEvent()
		{
			LifeRewardingVideoEvent("Clicked");
		}

		/// <summary>
		/// Produces LifeRewardingVideo_Showed or LifeRewardingVideo_Clicked, with no payload.
		/// </summary>
		private void LifeRewardingVideoEvent(string eventName)
		{
			CustomEvent(GetCustomEventName("LifeRewardingVideo", eventName));
		}

		public void PrincessSkipRewardingVideoClickedEvent()
		{
			PrincessSkipRewardingVideoEvent("Clicked");
		}

		public void PrincessSkipRewardingVideoShowedEvent()
		{
			PrincessSkipRewardingVideoEvent("Showed");
		}

		/// <summary>
		/// Same pattern as the life video, under the PrincessSkipRewardingVideo category.
		/// </summary>
		private void PrincessSkipRewardingVideoEvent(string eventName)
		{
			CustomEvent(GetCustomEventName("PrincessSkipRewardingVideo", eventName));
		}

		public void LevelRewardingVideoShowedEvent(int levelNumber)
		{
			LevelRewardingVideoEvent("Showed", levelNumber);
		}

		public void LevelRewardingVideoClickedEvent(int levelNumber)
		{
			LevelRewardingVideoEvent("Clicked", levelNumber);
		}

		/// <summary>
		/// Attaches the level number under the key Number; for example, level 7 clicked gives
		/// LevelRewardingVideo_Clicked with {Number: 7}.
		/// </summary>
		private void LevelRewardingVideoEvent(string eventName, int levelNumber)
		{
			CustomEvent(GetCustomEventName("LevelRewardingVideo", eventName), GetLevelData(levelNumber));
		}

		public void PurchaseClickedEvent(string productId)
		{
			PurchaseEvent("Clicked", productId);
		}

		public void PurchaseCompletedEvent(string productId)
		{
			PurchaseEvent("Completed", productId);
		}

		/// <summary>
		/// Sends Purchase_Clicked or Purchase_Completed with the product id under ProductId.
		/// </summary>
		private void PurchaseEvent(string eventName, string productId)
		{
			CustomEvent(GetCustomEventName("Purchase", eventName), GetProductData(productId));
		}

		private Dictionary<string, object> GetProductData(string productId)
		{
			return new Dictionary<string, object> { { "ProductId", productId } };
		}

		/// <summary>
		/// Preloader events use bare names with no category prefix and no payload, one per loading
		/// stage.
		/// </summary>
		public void PreloaderOpenedEvent()
		{
			CustomEvent("PreloaderOpened");
		}

		public void PreloaderInitializingEvent()
		{
			CustomEvent("PreloaderInitializing");
		}

		public void PreloaderInitializedEvent()
		{
			CustomEvent("PreloaderInitialized");
		}

		public void PreloaderServerAuthenticatingEvent()
		{
			CustomEvent("PreloaderServerAuthenticating");
		}

		public void PreloaderServerAuthenticatedEvent()
		{
			CustomEvent("PreloaderServerAuthenticated");
		}

		public void PreloaderServerInitializingEvent()
		{
			CustomEvent("PreloaderServerInitializing");
		}

		public void PreloaderServerInitializedEvent()
		{
			CustomEvent("PreloaderServerInitialized");
		}

		public void PreloaderTrailerStartEvent()
		{
			CustomEvent("PreloaderTrailerStart");
		}

		public void PreloaderTrailerEndEvent()
		{
			CustomEvent("PreloaderTrailerEnd");
		}

		public void LevelBoardOpenedEvent()
		{
			// The null literal cannot convert to int, so it selects the dictionary overload of
			// LevelEvent and the event is sent without a level number.
			LevelEvent("LevelBoardOpened", null);
		}

		public void LevelExecutorOpenedEvent()
		{
			LevelEvent("LevelExecutorOpened", null);
		}

		public void LevelStartedEvent(int levelNumber)
		{
			LevelEvent("LevelStarted", levelNumber);
		}

		public void LevelCompletedEvent(int levelNumber, int numberOfStars, int coins, bool hasPrincess)
		{
			// Completion carries the largest level payload: level 3 with 2 stars, 40 coins and a
			// princess sends Story_LevelCompleted with Number 3, NumberOfStars 2, Coins 40 and
			// HasPrincessReward true.
			LevelEvent("LevelCompleted", GetLevelCompletedData(levelNumber, numberOfStars, coins, hasPrincess));
		}

		public void LevelFailedEvent(int levelNumber)
		{
			LevelEvent("LevelFailed", levelNumber);
		}

		public void LevelTryAgainEvent(int levelNumber)
		{
			LevelEvent("LevelTryAgain", levelNumber);
		}

		public void LevelAbortedEvent(int levelNumber)
		{
			LevelEvent("LevelAborted", levelNumber);
		}

		/// <summary>
		/// All level events share the Story category, so their names read Story_ followed by the
		/// event name.
		/// </summary>
		private void LevelEvent(string eventName, Dictionary<string, object> eventData)
		{
			CustomEvent(GetCustomEventName("Story", eventName), eventData);
		}

		/// <summary>
		/// Int overload used by the started, failed, try-again and aborted events to wrap the
		/// number as {Number: n}.
		/// </summary>
		private void LevelEvent(string eventName, int levelNumber)
		{
			LevelEvent(eventName, GetLevelData(levelNumber));
		}

		private Dictionary<string, object> GetLevelData(int levelNumber)
		{
			return new Dictionary<string, object> { { "Number", levelNumber } };
		}

		/// <summary>
		/// Starts from the level dictionary and appends the three result keys. Dictionary.Add
		/// throws on a repeated key, so none of these keys may be Number.
		/// </summary>
		private Dictionary<string, object> GetLevelCompletedData(int levelNumber, int numberOfStars, int coins, bool hasPrincess)
		{
			var result = GetLevelData(levelNumber);
			result.Add("NumberOfStars", numberOfStars);
			result.Add("Coins", coins);
			result.Add("HasPrincessReward", hasPrincess);
			return result;
		}

		public void ChallengeOpenedEvent()
		{
			ChallengeEvent("ChallengeOpened");
		}

		public void ChallengeStartedEvent()
		{
			ChallengeEvent("ChallengeStarted");
		}

		public void ChallengeCompletedEvent(int numberOfStars, int coins, bool hasPrincess)
		{
			ChallengeEvent("ChallengeCompleted", GetChallengeCompletedData(numberOfStars, coins, hasPrincess));
		}

		/// <summary>
		/// Same result keys as level completion, but with no Number key.
		/// </summary>
		private Dictionary<string, object> GetChallengeCompletedData(int numberOfStars, int coins, bool hasPrincess)
		{
			return new Dictionary<string, object> { { "NumberOfStars", numberOfStars }, { "Coins", coins }, { "HasPrincessReward", hasPrincess } };
		}

		public void ChallengeFailedEvent()
		{
			ChallengeEvent("ChallengeFailed");
		}

		public void ChallengeAbortedEvent()
		{
			ChallengeEvent("ChallengeAborted");
		}

		public void ChallengeTryAgainEvent()
		{
			ChallengeEvent("ChallengeTryAgain");
		}

		public void ChallengeSkipedEvent()
		{
			ChallengeEvent("ChallengeSkiped");
		}

		public void ChallengeDefenseLogShowedEvent()
		{
			ChallengeEvent("ChallengeDefenseLogShowed");
		}

		public void ChallengeRevengeEvent()
		{
			ChallengeEvent("ChallangeRevange");
		}

		public void ChallengeReplayEvent()
		{
			ChallengeEvent("ChallangeReplay");
		}

		/// <summary>
		/// eventData defaults to null, so most challenge calls send a name only, for example
		/// Challenge_ChallengeStarted.
		/// </summary>
		private void ChallengeEvent(string eventName, Dictionary<string, object> eventData = null)
		{
			CustomEvent(GetCustomEventName("Challenge", eventName), eventData);
		}

		public void StoreOpenedEvent()
		{
			StoreEvent("StoreOpened", null);
		}

		/// <summary>
		/// The bought item id goes under StoreItemId, giving Store_StoreItemBought with one
		/// parameter.
		/// </summary>
		public void StoreItemBoughtEvent(string storeItemId)
		{
			var eventData = new Dictionary<string, object>();
			eventData.Add("StoreItemId", storeItemId);

			StoreEvent("StoreItemBought", eventData);
		}

		public void StoreWatchRewardingVideoClickedEvent()
		{
			StoreEvent("WatchRewardingVideoClicked", null);
		}

		public void StoreWatchRewardingVideoShowedEvent()
		{
			StoreEvent("WatchRewardingVideoShowed", null);
		}

		private void StoreEvent(string eventName, Dictionary<string, object> eventData)
		{
			CustomEvent(GetCustomEventName("Store", eventName), eventData);
		}

		/// <summary>
		/// Forwards straight to Analytics.Transaction without the DevVersion check, so transactions
		/// are reported from dev builds too.
		/// </summary>
		public void TransactionEvent(string productId, decimal price, string currency, string receipt, string signature)
		{
			Analytics.Transaction(productId, price, currency, receipt, signature);
		}

		public void CastleOpenedEvent()
		{
			CustomEvent("CastleOpened");
		}

		/// <summary>
		/// Upgrade and cooldown events have no category prefix and share the
		/// UpgradePropertyType/UpgradeNumber payload.
		/// </summary>
		public void CastleUpgradeEvent(string propertyType, int upgradeNumber)
		{
			CustomEvent("CastleUpgrade", GetCastleUpgradeData(propertyType, upgradeNumber));
		}

		public void CastleUpgradeCooldownEvent(string propertyType, int upgradeNumber)
		{
			CustomEvent("CastleUpgradeCooldown", GetCastleUpgradeData(propertyType, upgradeNumber));
		}

		private Dictionary<string, object> GetCastleUpgradeData(string propertyType, int upgradeNumber)
		{
			return new Dictionary<string, object>
			{
				{ "UpgradePropertyType", propertyType },
				{ "UpgradeNumber", upgradeNumber }
			};
		}

		public void CastleGoldClaimedEvent(int vaultCapacity)
		{
			CastleEvent("GoldClaimed", GetGoldClaimedData(vaultCapacity));
		}

		/// <summary>
		/// The vault capacity argument is reported under GoldClaimedValue.
		/// </summary>
		private Dictionary<string, object> GetGoldClaimedData(int vaultCapacity)
		{
			return new Dictionary<string, object> { { "GoldClaimedValue", vaultCapacity } };
		}

		public void CastleInventoryOpenedEvent()
		{
			CastleEvent("InventoryOpened");
		}

		public void CastleInventoryUsedEvent(int gemsUsed, int coinsUsed)
		{
			CastleEvent("InventoryUsed", GetCastleInventoryUsedData(gemsUsed, coinsUsed));
		}

		private Dictionary<string, object> GetCastleInventoryUsedData(int gemsUsed, int coinsUsed)
		{
			return new Dictionary<string, object> { { "Gems", gemsUsed }, { "Coins", coinsUsed } };
		}

		public void CastleLeaderboardOpenedEvent()
		{
			CastleEvent("CastleLeaderboardOpened");
		}

		public void CastleAchievementsOpenedEvent()
		{
			CastleEvent("PrincessLeaderboardOpened");
		}

		public void CastlePrincessChambersOpenedEvent()
		{
			CastleEvent("PrincessChambersOpened");
		}

		public void CastlePrincessAwakeEvent()
		{
			CastleEvent("PrincessAwake");
		}

		public void CastlePrincessAwakeDoneEvent()
		{
			CastleEvent("PrincessAwakeDone");
		}

		public void CastlePrincesCooldown()
		{
			CastleEvent("PrincessCooldown");
		}

		public void CastlePrincesSlotUnlockedEvent()
		{
			CastleEvent("PrincessSlotUnlocked");
		}

		/// <summary>
		/// Castle events are named Castle_ followed by the event name; callers without data rely on
		/// the null default.
		/// </summary>
		private void CastleEvent(string eventName, Dictionary<string, object> eventData = null)
		{
			CustomEvent(GetCustomEventName("Castle", eventName), eventData);
		}

		public void OptionsOpenedEvent()
		{
			OptionsEvent("OptionsOpened", null);
		}

		public void OptionsAboutOpenedEvent()
		{
			OptionsEvent("AboutOpened", null);
		}

		public void OptionsMusicChangedEvent(bool isOn)
		{
			OptionsEvent("MusicChanged", GetOptionsData(isOn));
		}

		public void OptionsSoundChangedEvent(bool isOn)
		{
			OptionsEvent("SoundChanged", GetOptionsData(isOn));
		}

		public void OptionsFacebookChangedEvent(bool isOn)
		{
			OptionsEvent("FacebookChanged", GetOptionsData(isOn));
		}

		public void OptionsGameServiceChangedEvent(bool isOn)
		{
			OptionsEvent("GameServiceChanged", GetOptionsData(isOn));
		}

		private void OptionsEvent(string eventName, Dictionary<string, object> eventData)
		{
			CustomEvent(GetCustomEventName("Options", eventName), eventData);
		}

		/// <summary>
		/// Shared by the four toggle events: OptionsMusicChangedEvent(false) sends
		/// Options_MusicChanged with {IsOn: false}.
		/// </summary>
		private Dictionary<string, object> GetOptionsData(bool isOn)
		{
			return new Dictionary<string, object> { { "IsOn", isOn } };
		}

		public void EditorOpenedEvent()
		{
			EditorEvent("EditorOpened", null);
		}

		public void EditorBuyItemEvent(string itemId)
		{
			EditorEvent("BuyItem", GetEditorItemData(itemId));
		}

		private Dictionary<string, object> GetEditorItemData(string itemId)
		{
			return new Dictionary<string, object> { { "ItemId", itemId } };
		}

		public void EditorSaveEvent()
		{
			EditorEvent("EditorSaved", null);
		}

		/// <summary>
		/// Editor events are named Editor_ followed by the event name, with an ItemId payload only
		/// for purchases.
		/// </summary>
		private void EditorEvent(string eventName, Dictionary<string, object> eventData)
		{
			CustomEvent(GetCustomEventName("Editor", eventName), eventData);
		}

		public void RewardingVideoClickedEvent()
		{
			// Advertisement event names keep a second underscore, giving for example
			// Advertisement_RewardingVideo_Clicked.
			CustomEvent(GetCustomEventName("Advertisement", "RewardingVideo_Clicked"));
		}

		public void RewardingVideoShowedEvent()
		{
			CustomEvent(GetCustomEventName("Advertisement", "RewardingVideo_Showed"));
		}

		public void InterstitialStartEvent()
		{
			CustomEvent(GetCustomEventName("Advertisement", "Interstitial_Start"));
		}

		public void InterstitialShowedEvent()
		{
			CustomEvent(GetCustomEventName("Advertisement", "Interstitial_Showed"));
		}

		public void BoostBoughtEvent(string boostName)
		{
			BoostEvent("Bought", boostName);
		}

		public void BoostUsedEvent(string boostName)
		{
			BoostEvent("Used", boostName);
		}

		/// <summary>
		/// Window, narrator and Ftux events each carry one Name parameter and use bare names
		/// without a category.
		/// </summary>
		public void ShowWindowEvent(string windowName)
		{
			var eventData = new Dictionary<string, object>();
			eventData.Add("Name", windowName);

			CustomEvent("Window_Show", eventData);
		}

		public void HideWindowEvent(string windowName)
		{
			var eventData = new Dictionary<string, object>();
			eventData.Add("Name", windowName);

			CustomEvent("Window_Hide", eventData);
		}

		public void ShowNarratorEvent(string narratorName)
		{
			var eventData = new Dictionary<string, object>();
			eventData.Add("Name", narratorName);

			CustomEvent("Narrator_Show", eventData);
		}

		public void HideNarratorEvent(string narratorName)
		{
			var eventData = new Dictionary<string, object>();
			eventData.Add("Name", narratorName);

			CustomEvent("Narrator_Hide", eventData);
		}

		public void ExecuteFtuxStep(string stepName)
		{
			var eventData = new Dictionary<string, object>();
			eventData.Add("Name", stepName);

			CustomEvent("Ftux_Execute", eventData);
		}

		public void PerformFtuxAction(string actionName)
		{
			var eventData = new Dictionary<string, object>();
			eventData.Add("Name", actionName);

			CustomEvent("Ftux_Perform", eventData);
		}

		/// <summary>
		/// Boost events are named Boost_Bought or Boost_Used, with the boost name under BoostName.
		/// </summary>
		private void BoostEvent(string eventName, string boostName)
		{
			var eventData = new Dictionary<string, object>();
			eventData.Add("BoostName", boostName);

			CustomEvent(GetCustomEventName("Boost", eventName), eventData);
		}

		/// <summary>
		/// Every custom event in the class leaves through here: when DevVersion is true the event
		/// is dropped without notice, and otherwise eventData, null or not, is passed on as is.
		/// </summary>
		private void CustomEvent(string customEventName, Dictionary<string, object> eventData = null)
		{
			if (!_versionManager.DevVersion)
			{
				Analytics.CustomEvent(customEventName, eventData);
			}
		}

		/// <summary>
		/// Joins category and name with an underscore; ("Castle", "GoldClaimed") gives
		/// Castle_GoldClaimed.
		/// </summary>
		private string GetCustomEventName(string category, string eventName)
		{
			return string.Format("{0}_{1}", category, eventName);
		}

		public void ReviewUiClickedEvent()
		{
			CustomEvent("ReviewClicked");
		}

		public void ReviewUiClickedLaterEvent()
		{
			CustomEvent("ReviewDelayed");
		}

		public void DoorsOpenEvent()
		{
			CustomEvent("RewardDoorsOpened");
		}

		/// <summary>
		/// Doors rewards share one payload shape with a RewardType label and the value as text.
		/// </summary>
		public void DoorsPrincessReward(int princessRank)
		{
			CustomEvent("DoorsPrincessReward", GetDoorsRewardData("Princess", princessRank));
		}

		public void DoorsCoinsReward(int coinsValue)
		{
			CustomEvent("DoorsCoinsReward", GetDoorsRewardData("Coins", coinsValue));
		}

		public void LeaderboardsCategorySwitch(string categoryName)
		{
		}

		public void LeaderboardsRotationSwitchInAttack(string rotationName)
		{
		}

		public void LeaderboardsRotationSwitchInDefense(string rotationName)
		{
		}

		/// <summary>
		/// rewardValue arrives boxed as object and is turned into text with ToString, so a princess
		/// rank of 2 is sent as "2" under RewardValue.
		/// </summary>
		private Dictionary<string, object> GetDoorsRewardData(string rewardType, object rewardValue)
		{
			return new Dictionary<string, object>
			{
				{"RewardType", rewardType},
				{"RewardValue", rewardValue.ToString()}
			};
		}

		/// <summary>
		/// Exceptions are logged as text under the Exception key and, like other custom events, are
		/// dropped in dev builds.
		/// </summary>
		public void LogException(string exception)
		{
			var eventData = new Dictionary<string, object>();
			eventData.Add("Exception", exception);

			CustomEvent("Exception", eventData);
		}
	}
}
