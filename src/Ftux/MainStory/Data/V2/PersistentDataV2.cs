/*
 * Defines the second persistent layout of the main story's state. It has only an output part,
 * whose flags are grouped into nested sections: executor, level map, princess wake-up, castle with
 * wardrobe, editor, attack and defense log. The constructors create every section, so a freshly
 * built instance can be walked down to the wardrobe flags without null checks.
 */
using System;

namespace Passage.Assets.Scripts.Ftux.MainStory.Data.V2
{
    [Serializable]
    public class PersistentDataV2
    {
        /// <summary>
        /// Unlike V1, Output is created here, so it is not null right after construction.
        /// </summary>
        public PersistentDataV2()
        {
            Output = new PersistentOutputDataV2();
        }
        
        public PersistentOutputDataV2 Output { get; set; }
    }
    
    [Serializable]
    public class PersistentOutputDataV2
    {
        public PersistentOutputDataV2()
        {
            // Each section is allocated here, so every section property of a new output is
            // non-null.
            ExecutorExplanation = new ExecutorExplanationDataV2();
            LevelMapExplanation = new LevelMapExplanationDataV2();
            PrincessWakeupExplanation = new PrincessWakupExplanationDataV2();
            CastleExplanation = new CastleExplanationV2();
            EditorExplanation = new EditorExplanationDataV2();
            AttackExplanation = new AttackExplanationDataV2();
            DefenseLogExplanation = new DefenseLogExplanationDataV2();
        }
        
        /// <summary>
        /// Top-level flags that are not in any section; both are false by default.
        /// </summary>
        public bool PlayIntro { get; set; }
        public bool DailyRewardingEnabled { get; set; }
        public ExecutorExplanationDataV2 ExecutorExplanation { get; set; }
        public LevelMapExplanationDataV2 LevelMapExplanation { get; set; }
        public PrincessWakupExplanationDataV2 PrincessWakeupExplanation { get; set; }
        
        public CastleExplanationV2 CastleExplanation { get; set; }
        
        public EditorExplanationDataV2 EditorExplanation { get; set; }
        
        public AttackExplanationDataV2 AttackExplanation { get; set; }
        
        public DefenseLogExplanationDataV2 DefenseLogExplanation { get; set; }
    }

    [Serializable]
    public class ExecutorExplanationDataV2
    {
        public bool RestartLevelAllowed { get; set; }
    }

    [Serializable]
    public class LevelMapExplanationDataV2
    {
        public bool ForceToTapOnSecondLevel { get; set; }
    }

    [Serializable]
    public class PrincessWakupExplanationDataV2
    {
        public bool ForceToGivePrincess { get; set; }
        /// <summary>
        /// The rank is an integer and is 0 unless set.
        /// </summary>
        public int ForcedGivenPrincessRank { get; set; }
        public bool ForceToTapWakeUpAtDoorsScreen { get; set; }
        public bool ForceToTapStartWakeUpAtBedroomScreen { get; set; }
        public bool DisableWakeUpTimer { get; set; }
        public bool ForceToTapOnBedroom { get; set; }
        public bool ForceToSpeedUpWakeUpForGivenCurrency { get; set; }
        public bool ForceToGiveRedHeadbandForWakingUpPrincess { get; set; }
    }
    
    [Serializable]
    public class CastleExplanationV2
    {
        public CastleExplanationV2()
        {
            // Creates the nested wardrobe section together with the castle section, so
            // CastleExplanation.WardrobeExplanation is usable as soon as the castle section
            // exists.
            WardrobeExplanation = new WardrobeExplanationDataV2();
        }
        
        public bool CastleEnabled { get; set; }
        public bool ForceToTapOnCastle { get; set; }
        public bool UpgradePanelInCastleEnabled { get; set; }
        public bool ForceToEnterCastleName { get; set; }
        public bool ForceToTapOnLeaderboards { get; set; }
        public bool ForceToCollectMoneyFromTreasury { get; set; }
        public bool ForceToExitFromCastle { get; set; }
        
        public WardrobeExplanationDataV2 WardrobeExplanation { get; set; }
    }

    [Serializable]
    public class WardrobeExplanationDataV2
    {
        public bool ForceToTapOnWardrobe { get; set; }
        public bool ForceToWearRedHeadband { get; set; }
        public bool WardrobeExplained { get; set; }
    }
}
