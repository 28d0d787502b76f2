/*
 * Translates the game's analytics calls into GameAnalytics SDK events. Resource and progression
 * methods convert the game's enums and level model into SDK values. Most screen, castle,
 * challenge, ad and tutorial hooks funnel into DesignEvent with a colon-separated id, sometimes
 * carrying a numeric value. Resource, progression, design and error events are dropped when the
 * version manager reports a dev build.
 */
namespace Passage.Assets.Scripts.GameManagment
{
	using GameAnalyticsSDK;

	public class GameAnalyticsManager : IResourceAnalyticsManager, IProgressionAnalyticsManager, IAnalyticsManager
	{
		private readonly IVersionManager _versionManager;
		/// <summary>
		/// Used as the first progression segment for every StartLevel, CompleteLevel and FailLevel
		/// event.
		/// </summary>
		private const string OfflineLevelProgression = "offline";

		public GameAnalyticsManager(IVersionManager versionManager)
		{
			this._versionManager = versionManager;
		}

		/// <summary>
		/// Tags subsequent SDK events with the given id; unlike the reporting methods it has no
		/// dev-build check.
		/// </summary>
		public void Initialize(string userId)
		{
			GameAnalytics.SetCustomId(userId);
		}

		public void ChangeResource(ResourceFlowType flowType, ResourceCurrency currency, int amount, ResourceItemType itemType, string itemId)
		{
			// Dev builds return before reaching the SDK; the same guard appears in each
			// progression method, in DesignEvent and in LogException.
			if (this._versionManager.DevVersion)
			{
				return;
			}
			// itemId is passed through unchanged, while flow type, currency and item type are
			// converted to SDK values by the helpers below.
			GameAnalytics.NewResourceEvent(this.ConvertFlowType(flowType), this.ConvertCurrency(currency), amount, this.ConvertItemType(itemType), itemId);
		}

		/// <summary>
		/// Only Add maps to Source; every other flow type is reported as Sink.
		/// </summary>
		private GAResourceFlowType ConvertFlowType(ResourceFlowType flowType)
		{
			if (flowType == ResourceFlowType.Add)
			{
				return GAResourceFlowType.Source;
			}
			return GAResourceFlowType.Sink;
		}

		private string ConvertCurrency(ResourceCurrency currency)
		{
			// Sends the enum member name lowercased, so renaming a ResourceCurrency member changes
			// the currency string reported to the SDK.
			return currency.ToString().ToLower();
		}

		private string ConvertItemType(ResourceItemType itemType)
		{
			// Same lowercased-name rule as currencies, so ResourceItemType member names are part
			// of the reported data.
			return itemType.ToString().ToLower();
		}

		public void StartLevel(Model.ILevel level)
		{
			if (this._versionManager.DevVersion)
			{
				return;
			}
			// For a level with WorldNumber 2 and Number 5 this sends the segments offline, world_2
			// and level_5.
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, OfflineLevelProgression, this.GetWorldId(level.WorldNumber), this.GetLevelId(level.Number));
		}

		public void CompleteLevel(Model.ILevel level, int score)
		{
			if (this._versionManager.DevVersion)
			{
				return;
			}
			// Uses the same three segments as StartLevel and attaches the score to the completion
			// event.
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, OfflineLevelProgression, this.GetWorldId(level.WorldNumber), this.GetLevelId(level.Number), score);
		}

		public void FailLevel(Model.ILevel level)
		{
			if (this._versionManager.DevVersion)
			{
				return;
			}
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, OfflineLevelProgression, this.GetWorldId(level.WorldNumber), this.GetLevelId(level.Number));
		}

		private string GetWorldId(int worldNumber)
		{
			return string.Format("world_{0}", worldNumber);
		}

		private string GetLevelId(int worldNumber)
		{
			return string.Format("level_{0}", worldNumber);
		}

		/// <summary>
		/// Shared sink for the design-event hooks below: it applies the dev-build guard, lowercases
		/// the id and attaches a value only when one is given.
		/// </summary>
		private void DesignEvent(string eventId, float? value = null)
		{
			if (this._versionManager.DevVersion)
			{
				return;
			}

			// Lowercasing covers the whole id, including inserted names. For example,
			// rewardedVideo:life:show is sent as rewardedvideo:life:show, and a product id ABC in
			// purchase:click:ABC becomes abc.
			eventId = eventId.ToLower();

			// A null value selects the SDK overload without a value; int arguments such as
			// upgradeNumber or vaultCapacity arrive here converted to float.
			if (value.HasValue)
			{
				GameAnalytics.NewDesignEvent(eventId, value.Value);
			}
			else
			{
				GameAnalytics.NewDesignEvent(eventId);
			}
		}

		#region Preloader Analytics

		public void PreloaderOpenedEvent()
		{
			// Preloader phases are reported as start/end pairs under a shared prefix, e.g.
			// preloader:server:authenticate:start followed by preloader:server:authenticate:end.
			this.DesignEvent("preloader:open");
		}

		public void PreloaderInitializingEvent()
		{
			this.DesignEvent("preloader:initialize:start");
		}

		public void PreloaderInitializedEvent()
		{
			this.DesignEvent("preloader:initialize:end");
		}

		public void PreloaderServerAuthenticatingEvent()
		{
			this.DesignEvent("preloader:server:authenticate:start");
		}

		public void PreloaderServerAuthenticatedEvent()
		{
			this.DesignEvent("preloader:server:authenticate:end");
		}

		public void PreloaderServerInitializingEvent()
		{
			this.DesignEvent("preloader:server:initialize:start");
		}

		public void PreloaderServerInitializedEvent()
		{
			this.DesignEvent("preloader:server:initialize:end");
		}

		public void PreloaderTrailerStartEvent()
		{
			this.DesignEvent("preloader:trailer:start");
		}

		public void PreloaderTrailerEndEvent()
		{
			this.DesignEvent("preloader:trailer:end");
		}

		#endregion

		#region LevelBoard Analytics

		public void LevelBoardOpenedEvent()
		{
			this.DesignEvent("levelboard:open");
		}

		public void LevelExecutorOpenedEvent()
		{
			this.DesignEvent("levelexecutor:open");
		}

		public void EditorOpenedEvent()
		{
			this.DesignEvent("editor:open");
		}

		public void CastleOpenedEvent()
		{
			this.DesignEvent("castle:open");
		}

		#endregion

		#region Rewarding Video

		public void LifeRewardingVideoShowedEvent()
		{
			// Each rewarded-video placement has its own show and click ids;
			// RewardingVideoShowedEvent and RewardingVideoClickedEvent use the generic
			// rewardedVideo:show and rewardedVideo:click ids.
			this.DesignEvent("rewardedVideo:life:show");
		}

		public void LifeRewardingVideoClickedEvent()
		{
			this.DesignEvent("rewardedVideo:life:click");
		}

		public void LevelRewardingVideoShowedEvent(int levelNumber)
		{
			this.DesignEvent("rewardedVideo:level:show");
		}

		public void LevelRewardingVideoClickedEvent(int levelNumber)
		{
			this.DesignEvent("rewardedVideo:level:click");
		}

		public void PrincessSkipRewardingVideoClickedEvent()
		{
			this.DesignEvent("rewardedVideo:princess:click");
		}

		public void PrincessSkipRewardingVideoShowedEvent()
		{
			this.DesignEvent("rewardedVideo:princess:show");
		}

		public void StoreWatchRewardingVideoClickedEvent()
		{
			this.DesignEvent("rewardedVideo:store:click");
		}

		public void StoreWatchRewardingVideoShowedEvent()
		{
			this.DesignEvent("rewardedVideo:store:show");
		}

		public void RewardingVideoClickedEvent()
		{
			this.DesignEvent("rewardedVideo:click");
		}

		public void RewardingVideoShowedEvent()
		{
			this.DesignEvent("rewardedVideo:show");
		}

		#endregion

		#region Interstitial

		public void InterstitialStartEvent()
		{
			this.DesignEvent("interstitial:start");
		}

		public void InterstitialShowedEvent()
		{
			this.DesignEvent("interstitial:show");
		}

		#endregion

		#region Store Analytics

		public void StoreOpenedEvent()
		{
		}

		public void StoreItemBoughtEvent(string storeItemId)
		{
		}

		public void TransactionEvent(string productId, decimal price, string currency, string receipt, string signature)
		{
			// Converts the price to whole cents by truncation. Decimal multiplication is exact, so
			// 4.99 gives 499, while 0.999 gives 99 rather than 100.
			var cents = (int)(price * 100);
			// Item type and cart type are fixed strings. This call has no DevVersion check, so it
			// reports in dev builds too.
			GameAnalytics.NewBusinessEvent(currency, cents, "currencypack", productId, "shop");
		}
		#endregion

		#region Purcheses
		public void PurchaseClickedEvent(string productId)
		{
			// The product id becomes the last id segment and is lowercased by DesignEvent along
			// with the rest.
			this.DesignEvent(string.Format("purchase:click:{0}", productId));
		}

		public void PurchaseCompletedEvent(string productId)
		{
			this.DesignEvent(string.Format("purchase:complete:{0}", productId));
		}

		#endregion

		#region Level Analytics

		public void LevelStartedEvent(int levelNumber)
		{
		}

		public void LevelCompletedEvent(int levelNumber, int numberOfStars, int coins, bool hasPrincess)
		{
		}

		public void LevelFailedEvent(int levelNumber)
		{
		}

		public void LevelAbortedEvent(int levelNumber)
		{
		}

		public void LevelTryAgainEvent(int levelNumber)
		{
		}

		#endregion

		#region Challenge Analytics

		public void ChallengeOpenedEvent()
		{
			this.DesignEvent("challenge:open");
		}

		public void ChallengeStartedEvent()
		{
			this.DesignEvent("challenge:start");
		}

		public void ChallengeCompletedEvent(int numberOfStars, int coins, bool hasPrincess)
		{
			this.DesignEvent("challenge:complete");
		}

		public void ChallengeFailedEvent()
		{
			this.DesignEvent("challenge:fail");
		}

		public void ChallengeAbortedEvent()
		{
			this.DesignEvent("challenge:abort");
		}

		public void ChallengeTryAgainEvent()
		{
			this.DesignEvent("challenge:tryagain");
		}

		public void ChallengeSkipedEvent()
		{
			this.DesignEvent("challenge:skip");
		}

		public void ChallengeDefenseLogShowedEvent()
		{
			this.DesignEvent("challenge:defenselog");
		}

		public void ChallengeRevengeEvent()
		{
			this.DesignEvent("challenge:revenge");
		}

		public void ChallengeReplayEvent()
		{
			this.DesignEvent("challenge:replay");
		}

		#endregion

		#region Castle Analytics

		public void CastleUpgradeEvent(string propertyType, int upgradeNumber)
		{
			// The property type is part of the id and the upgrade number goes out as the value.
			// For example, upgrade 3 of a property walls gives castle:upgrade:walls with value 3.
			this.DesignEvent(string.Format("castle:upgrade:{0}", propertyType), upgradeNumber);
		}

		public void CastleUpgradeCooldownEvent(string propertyType, int upgradeNumber)
		{
			this.DesignEvent(string.Format("castle:speedup:{0}", propertyType), upgradeNumber);
		}

		public void CastleGoldClaimedEvent(int vaultCapacity)
		{
			// Vault capacity goes out as the event value under a fixed id, not inside the id.
			this.DesignEvent("castle:vault", vaultCapacity);
		}

		public void CastleInventoryOpenedEvent()
		{
			this.DesignEvent("castle:wardrobe:open");
		}

		public void CastleInventoryUsedEvent(int gemsUsed, int coinsUsed)
		{
			this.DesignEvent("castle:wardrobe:use");
		}

		public void CastlePrincessChambersOpenedEvent()
		{
			this.DesignEvent("castle:princess:open");
		}

		public void CastlePrincessAwakeEvent()
		{
			this.DesignEvent("castle:princess:wakeup");
		}

		public void CastlePrincessAwakeDoneEvent()
		{
			this.DesignEvent("castle:princess:finish");
		}

		public void CastlePrincesCooldown()
		{
			this.DesignEvent("castle:princess:speedup");
		}

		public void CastlePrincesSlotUnlockedEvent()
		{
			this.DesignEvent("castle:princess:unlockSlot");
		}

		public void CastleLeaderboardOpenedEvent()
		{
			this.DesignEvent("castle:leaderboard:open");
		}

		public void CastleAchievementsOpenedEvent()
		{
			this.DesignEvent("castle:achievements:open");
		}

		#endregion

		#region Options

		public void OptionsOpenedEvent()
		{
		}

		public void OptionsAboutOpenedEvent()
		{
		}

		public void OptionsMusicChangedEvent(bool isOn)
		{
		}

		public void OptionsSoundChangedEvent(bool isOn)
		{
		}

		public void OptionsFacebookChangedEvent(bool isOn)
		{
		}

		public void OptionsGameServiceChangedEvent(bool isOn)
		{
		}

		#endregion

		#region Editor

		public void EditorBuyItemEvent(string itemId)
		{
			this.DesignEvent(string.Format("editor:buy:{0}", itemId));
		}

		public void EditorSaveEvent()
		{
			this.DesignEvent("editor:save");
		}

		#endregion

		#region Boost

		public void BoostBoughtEvent(string boostName)
		{
			this.DesignEvent(string.Format("boost:buy:{0}", boostName));
		}

		public void BoostUsedEvent(string boostName)
		{
			this.DesignEvent(string.Format("boost:use:{0}", boostName));
		}

		#endregion

		#region Narrator Analytics

		public void ShowWindowEvent(string windowName)
		{
			// Window and narrator names are appended as the final segment, so each distinct name
			// yields its own lowercased event id.
			this.DesignEvent(string.Format("window:show:{0}", windowName));
		}

		public void HideWindowEvent(string windowName)
		{
			this.DesignEvent(string.Format("window:hide:{0}", windowName));
		}

		public void ShowNarratorEvent(string narratorName)
		{
			this.DesignEvent(string.Format("narrator:show:{0}", narratorName));
		}

		public void HideNarratorEvent(string narratorName)
		{
			this.DesignEvent(string.Format("narrator:hide:{0}", narratorName));
		}

		#endregion

		#region FTUX Analytics

		public void ExecuteFtuxStep(string stepName)
		{
			// Step and action names form the last segment, so ftux:execute and ftux:perform ids
			// vary per step or action.
			this.DesignEvent(string.Format("ftux:execute:{0}", stepName));
		}

		public void PerformFtuxAction(string actionName)
		{
			this.DesignEvent(string.Format("ftux:perform:{0}", actionName));
		}

		#endregion

		#region Review UI

		public void ReviewUiClickedEvent()
		{
			this.DesignEvent("review:click");
		}

		public void ReviewUiClickedLaterEvent()
		{
			this.DesignEvent("review:later");
		}

		#endregion

		#region Doors dialog

		public void DoorsOpenEvent()
		{
			this.DesignEvent("doors:open");
		}

		public void DoorsPrincessReward(int princessRank)
		{
			// Princess rank and coin amount are sent as event values under fixed ids, so one id
			// covers every rank or amount.
			this.DesignEvent("doors:reward:princess", princessRank);
		}

		public void DoorsCoinsReward(int coinsValue)
		{
			this.DesignEvent("doors:reward:coins", coinsValue);
		}

		#endregion

		#region Leaderboards dialog

		public void LeaderboardsCategorySwitch(string categoryName)
		{
			this.DesignEvent(string.Format("leaderboards:categoryswitch:{0}", categoryName));
		}

		public void LeaderboardsRotationSwitchInAttack(string rotationName)
		{
			this.DesignEvent(string.Format("leaderboards:attack:rotationswitch:{0}", rotationName));
		}

		public void LeaderboardsRotationSwitchInDefense(string rotationName)
		{
			this.DesignEvent(string.Format("leaderboards:defense:rotationswitch:{0}", rotationName));
		}

		#endregion

		public void LogException(string exception)
		{
			if (this._versionManager.DevVersion)
			{
				return;
			}
			// Exception text is sent as an Error-severity event and is skipped in dev builds like
			// the other reports.
			GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, exception);
		}
	}
}
