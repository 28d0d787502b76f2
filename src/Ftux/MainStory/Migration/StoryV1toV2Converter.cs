/*
 * Migrates saved tutorial story progress from the V1 format to V2. First it rewrites a copy of the
 * set of executed step names, which are compared as type names, so renaming a step class changes
 * which stored strings match. Then it builds a new V2 persistent data object and fills its grouped
 * explanation sections from V1's flat fields. A few V2 values are fixed rather than copied.
 */
using System.Collections.Generic;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V1;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V2;
using Passage.Assets.Scripts.Ftux.MainStory.Items;

namespace Passage.Assets.Scripts.Ftux.MainStory.Migration
{
    public static class StoryV1toV2Converter
    {
        public static void Convert(
            PersistentDataV1 dataV1
            , out PersistentDataV2 dataV2
            , HashSet<string> executedStepsV1
            , out HashSet<string> executedStepsV2)
        {
            // The set is copied first, so the renames below never touch the caller's V1 set.
            executedStepsV2 = new HashSet<string>(executedStepsV1);

            // change of scenario (Level7Unlocked step split into few new steps):
            var oldStepType = typeof(Level7Unlocked).Name;
            // A player who had executed Level7Unlocked gets the three V2 steps that replace it
            // marked as executed in its place.
            if (executedStepsV2.Contains(oldStepType))
            {
                executedStepsV2.Remove(oldStepType);
                executedStepsV2.Add(typeof(ShowEditor).Name);
                executedStepsV2.Add(typeof(OfferRewardForBuildingMaze).Name);
                executedStepsV2.Add(typeof(BuildingMazeChoosed).Name);
            }

            // change of scenario (removing EditorOpened step):
            var oldStepType2 = typeof(EditorOpened).Name;
            // EditorOpened has no V2 counterpart and is simply dropped.
            if (executedStepsV2.Contains(oldStepType2))
            {
                executedStepsV2.Remove(oldStepType2);
            }

            // copying persistent data v1 -> v2:
            var outputV1 = dataV1.Output;
            // Values are written into the sections reached through the new Output object instead
            // of replacing those sections.
            dataV2 = new PersistentDataV2();
            var outputV2 = dataV2.Output;

            outputV2.PlayIntro = outputV1.PlayIntro;
            outputV2.DailyRewardingEnabled = outputV1.DailyRewardingEnabled;

            var ee = outputV2.ExecutorExplanation;
            // Restarting a level is allowed in V2 whatever the V1 data held.
            ee.RestartLevelAllowed = true;

            var le = outputV2.LevelMapExplanation;
            le.ForceToTapOnSecondLevel = outputV1.ForceToTapOnSecondLevel;

            var pe = outputV2.PrincessWakeupExplanation;
            // The long V1 flag about the wake-up timer maps onto the single V2 DisableWakeUpTimer
            // flag.
            pe.DisableWakeUpTimer = outputV1.ForceNotToStartWakeUpTimerUntilOpenBedroomInCastleScene;
            pe.ForcedGivenPrincessRank = outputV1.ForcedGivenPrincessRank;
            pe.ForceToGivePrincess = outputV1.ForceToGivePrincess;
            pe.ForceToGiveRedHeadbandForWakingUpPrincess = outputV1.ForceToGiveRedHeadbandForWakingUpPrincess;
            pe.ForceToSpeedUpWakeUpForGivenCurrency = outputV1.ForceToSpeedUpWakeUpForGivenCurrency;
            pe.ForceToTapOnBedroom = outputV1.ForceToTapOnBedroom;
            pe.ForceToTapStartWakeUpAtBedroomScreen = outputV1.ForceToTapStartWakeUpAtBedroomScreen;
            pe.ForceToTapWakeUpAtDoorsScreen = outputV1.ForceToTapWakeUpAtDoorsScreen;

            var ce = outputV2.CastleExplanation;
            ce.CastleEnabled = outputV1.CastleEnabled;
            ce.ForceToCollectMoneyFromTreasury = outputV1.ForceToCollectMoneyFromTreasury;
            ce.ForceToEnterCastleName = outputV1.ForceToEnterCastleName;
            ce.ForceToExitFromCastle = outputV1.ForceToExitFromCastle;
            ce.ForceToTapOnCastle = outputV1.ForceToTapOnCastle;
            ce.ForceToTapOnLeaderboards = outputV1.ForceToTapOnLeaderboards;
            ce.UpgradePanelInCastleEnabled = outputV1.UpgradePanelInCastleEnabled;
            ce.WardrobeExplanation.ForceToTapOnWardrobe = outputV1.ForceToTapOnWardrobe;
            ce.WardrobeExplanation.ForceToWearRedHeadband = outputV1.ForceToWearRedHeadband;
            ce.WardrobeExplanation.WardrobeExplained = outputV1.WardrobeExplained;

            var ee2 = outputV2.EditorExplanation;
            ee2.AmountOfMoneyToGiveForEditor = outputV1.AmountOfMoneyToGiveForEditor;
            ee2.EditorEnabled = outputV1.EditorEnabled;
            ee2.EditorItemUnlockedNotificationEnabled = outputV1.EditorItemUnlockedNotificationEnabled;
            ee2.ExplainDoubleApprovalOnSave = outputV1.ExplainDoubleApprovalOnSave;
            ee2.ForceToCreateFloor = outputV1.ForceToCreateFloor;
            ee2.ForceToCreateFreeSpikes = outputV1.ForceToCreateFreeSpikes;
            ee2.ForceToGiveMoneyForEditor = outputV1.ForceToGiveMoneyForEditor;
            ee2.ForceToTapOnEditor = outputV1.ForceToTapOnEditor;
            ee2.LevelApprovalEnabled = outputV1.LevelApprovalEnabled;
            // Always false after migration. Players who had executed Level7Unlocked already have
            // OfferRewardForBuildingMaze in their executed set from above.
            ee2.OfferRewardForBuildingMaze = false;

            var ae = outputV2.AttackExplanation;
            ae.AttackEnabled = outputV1.AttackEnabled;
            ae.AttackIsNotFree = outputV1.AttackIsNotFree;
            ae.ExitAllowedInAttackScene = outputV1.ExitAllowedInAttackScene;
            ae.ForceToTapOnAttackAndPerformAttack = outputV1.ForceToTapOnAttackAndPerformAttack;

            var de = outputV2.DefenseLogExplanation;
            de.ForceToShowFakeDefenseLog = outputV1.ForceToShowFakeDefenseLog;
            // A missing V1 log is replaced with a new FakeDefenseLogDataV1, so the next lines
            // always have an object to write to. V2 keeps the V1 data type here.
            de.Data = outputV1.FakeDefenseLogData ?? new FakeDefenseLogDataV1();
            if (!de.ForceToShowFakeDefenseLog)
            {
                // no forced tap on revenge when the fake defense log is not forced:
                de.Data.ForceToTapOnRevenge = false;
            }
        }
    }
}
