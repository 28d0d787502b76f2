/*
 * Holds the switch that forces the fake defense log to show, plus the record FakeAttackLevelPassed
 * fills in; the constructor creates Data so items can write its fields without a null check.
 */
using System;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V1;
namespace Passage.Assets.Scripts.Ftux.MainStory.Data.V2
{
    [Serializable]
    public class DefenseLogExplanationDataV2
    {
        public DefenseLogExplanationDataV2()
        {
            Data = new FakeDefenseLogDataV1();
        }

        public bool ForceToShowFakeDefenseLog { get; set; }
        public FakeDefenseLogDataV1 Data { get; set; }
    }
}
