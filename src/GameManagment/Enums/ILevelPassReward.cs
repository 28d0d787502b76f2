/*
 * A level-pass reward as a read-only pair of a reward kind and an integer value.
 */
namespace Passage.Assets.Scripts.GameManagment.Enums {
    public interface ILevelPassReward {
        LevelPassRewardType Type { get; }
        int Value { get; }
    }
}
