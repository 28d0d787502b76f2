/*
 * Migrates story progress from V2 to V3. The executed step names carry over unchanged, and a new
 * V3 data object receives V2's two top-level flags and each explanation section by direct
 * assignment.
 */
using System.Collections.Generic;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V2;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V3;

namespace Passage.Assets.Scripts.Ftux.MainStory.Migration
{
    public static class StoryV2toV3Converter
    {
        public static void Convert(
            PersistentDataV2 dataV2
            , out PersistentDataV3 dataV3
            , HashSet<string> executedStepsV2
            , out HashSet<string> executedStepsV3)
        {
            // Unlike the V1 to V2 step, no step names are renamed or removed for V3.
            executedStepsV3 = new HashSet<string>(executedStepsV2);

            // copying persistent data v2 -> v3:
            var outputV2 = dataV2.Output;
            dataV3 = new PersistentDataV3();
            var outputV3 = dataV3.Output;

            outputV3.PlayIntro = outputV2.PlayIntro;
            outputV3.DailyRewardingEnabled = outputV2.DailyRewardingEnabled;
            // Because whole sections are assigned, each V3 section type must accept the
            // corresponding V2 section type.
            outputV3.ExecutorExplanation = outputV2.ExecutorExplanation;
            outputV3.LevelMapExplanation = outputV2.LevelMapExplanation;
            outputV3.PrincessWakeupExplanation = outputV2.PrincessWakeupExplanation;
            outputV3.CastleExplanation = outputV2.CastleExplanation;
            outputV3.EditorExplanation = outputV2.EditorExplanation;
            outputV3.AttackExplanation = outputV2.AttackExplanation;
            outputV3.DefenseLogExplanation = outputV2.DefenseLogExplanation;
        }
    }
}
