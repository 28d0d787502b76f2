/*
 * Serializable switches for the attack explanation, set by LevelApproved and
 * FakeAttackLevelPassed; all four start as false.
 */
using System;
namespace Passage.Assets.Scripts.Ftux.MainStory.Data.V2
{
    [Serializable]
    public class AttackExplanationDataV2
    {
        public bool AttackEnabled { get; set; }
        public bool ForceToTapOnAttackAndPerformAttack { get; set; }
        public bool AttackIsNotFree { get; set; }
        public bool ExitAllowedInAttackScene { get; set; }
    }
}
