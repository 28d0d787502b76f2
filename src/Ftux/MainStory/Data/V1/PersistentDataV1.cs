/*
 * Defines the first persistent layout of the main story's state, split into an input set of
 * booleans and an output set of booleans, integers and fake defense-log data. Every member is a
 * public auto-property. No class defines a constructor or initializer, so a new instance has null
 * Input, Output, FakeDefenseLogData and Customization, and false or 0 in everything else.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.PlayerCustomization;

namespace Passage.Assets.Scripts.Ftux.MainStory.Data.V1
{
    [Serializable]
    public class PersistentDataV1
    {
        /// <summary>
        /// No constructor creates these parts, so code reading them must assign them or check them
        /// for null.
        /// </summary>
        public PersistentInputDataV1 Input { get; set; }
        public PersistentOutputDataV1 Output { get; set; }
    }
    
    [Serializable]
    public class PersistentInputDataV1
    {
        /// <summary>
        /// All input members are booleans and are false in a new instance.
        /// </summary>
        public bool PrincessStartedWakingUp { get; set; }
        public bool CastleNameEntered { get; set; }
        public bool PrincessWokenUpAndPrizeGiven { get; set; }
        public bool LeaderboardsExplained { get; set; }
        public bool WardrobeExplained { get; set; }
        public bool TreasuryExplained { get; set; }
        public bool MoneyForEditorGiven { get; set; }
        public bool FloorCreated { get; set; }
        public bool FreeSpikesCreated { get; set; }
        public bool LevelApproved { get; set; }
        public bool FirstOnlineLevelPlayStarted { get; set; }
        public bool FakeDefenseLogWatched { get; set; }
        public bool FakeDefenseLogRevenged { get; set; }
    }
    
    [Serializable]
    public class PersistentOutputDataV1
    {
        /// <summary>
        /// A flat list of output switches; the V2 layout groups many of them into per-area sections
        /// such as level map, princess wake-up, castle and wardrobe.
        /// </summary>
        public bool UpgradePanelInCastleEnabled { get; set; }
        public bool DailyRewardingEnabled { get; set; }
        public bool ExitAllowedInAttackScene { get; set; }
        public bool AttackIsNotFree { get; set; }
        public bool EditorItemUnlockedNotificationEnabled { get; set; }
        public bool CastleEnabled { get; set; }
        public bool EditorEnabled { get; set; }
        public bool AttackEnabled { get; set; }
        public bool LevelApprovalEnabled { get; set; }
        public bool PlayIntro { get; set; }
        public bool ForceToTapOnSecondLevel { get; set; }
        public bool ForceToGivePrincess { get; set; }
        /// <summary>
        /// The integer settings mixed in with the flags are 0 in a new instance.
        /// </summary>
        public int ForceToGivePrincessAtLevel { get; set; }
        public int ForcedGivenPrincessRank { get; set; }
        public bool ForceToTapWakeUpAtDoorsScreen { get; set; }
        public bool ForceToTapStartWakeUpAtBedroomScreen { get; set; }
        public bool ForceNotToStartWakeUpTimerUntilOpenBedroomInCastleScene { get; set; }
        public bool ForceToTapOnCastle { get; set; }
        public bool ForceToEnterCastleName { get; set; }
        public bool ForceToTapOnBedroom { get; set; }
        public bool ForceToSpeedUpWakeUpForGivenCurrency { get; set; }
        public bool ForceToGiveRedHeadbandForWakingUpPrincess { get; set; }
        public bool ForceToTapOnLeaderboards { get; set; }
        public bool ForceToTapOnWardrobe { get; set; }
        public bool ForceToWearRedHeadband { get; set; }
        public bool WardrobeExplained { get; set; }
        public bool ForceToCollectMoneyFromTreasury { get; set; }
        public bool ForceToExitFromCastle { get; set; }
        public bool ForceToTapOnEditor { get; set; }
        public bool ForceToGiveMoneyForEditor { get; set; }
        public int AmountOfMoneyToGiveForEditor { get; set; }
        public bool ForceToCreateFloor { get; set; }
        public bool ForceToCreateFreeSpikes { get; set; }
        public bool ExplainDoubleApprovalOnSave { get; set; }
        public bool ForceToTapOnAttackAndPerformAttack { get; set; }
        public bool ForceToShowFakeDefenseLog { get; set; }
        /// <summary>
        /// Null unless assigned; it holds the fake attacker's data together with the watch and
        /// revenge tap flags.
        /// </summary>
        public FakeDefenseLogDataV1 FakeDefenseLogData { get; set; }
    }
    
    [Serializable]
    public class FakeDefenseLogDataV1
    {
        public string PlayerName { get; set; }
        public int PlayerExperienceLevel { get; set; }
        public int StarCount { get; set; }
        public bool PrincessTaken { get; set; }
        public int CoinsTaken { get; set; }
        /// <summary>
        /// Maps each customization element type to a string value, so there is at most one entry
        /// per type; null unless assigned.
        /// </summary>
        public IDictionary<PlayerCustomizationElementType, string> Customization { get; set; }
        public bool ForceToTapOnWatch { get; set; }
        public bool ForceToTapOnRevenge { get; set; }
    }
}
