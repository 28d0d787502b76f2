/*
 * Persisted output of the main story: two top-level switches plus one object per explanation area,
 * which story items reach through O. Items write fields inside these objects rather than replacing
 * them, so the constructor creates all seven up front; without that the first nested write, such
 * as O.ExecutorExplanation.RestartLevelAllowed in Initialization, would throw.
 */
using System;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V2;
namespace Passage.Assets.Scripts.Ftux.MainStory.Data.V3
{
    [Serializable]
    public class PersistentOutputDataV3
    {
        public PersistentOutputDataV3()
        {
            ExecutorExplanation = new ExecutorExplanationDataV2();
            LevelMapExplanation = new LevelMapExplanationDataV2();
            PrincessWakeupExplanation = new PrincessWakupExplanationDataV2();
            CastleExplanation = new CastleExplanationV2();
            EditorExplanation = new EditorExplanationDataV2();
            AttackExplanation = new AttackExplanationDataV2();
            DefenseLogExplanation = new DefenseLogExplanationDataV2();
        }

        /// <summary>
        /// Set by Initialization and cleared by Level2Unlocked.
        /// </summary>
        public bool PlayIntro { get; set; }

        /// <summary>
        /// Turned on by FakeDefenseLogRevenged.
        /// </summary>
        public bool DailyRewardingEnabled { get; set; }

        public ExecutorExplanationDataV2 ExecutorExplanation { get; set; }
        public LevelMapExplanationDataV2 LevelMapExplanation { get; set; }
        public PrincessWakupExplanationDataV2 PrincessWakeupExplanation { get; set; }
        public CastleExplanationV2 CastleExplanation { get; set; }
        public EditorExplanationDataV2 EditorExplanation { get; set; }
        public AttackExplanationDataV2 AttackExplanation { get; set; }
        public DefenseLogExplanationDataV2 DefenseLogExplanation { get; set; }
    }
}
