/*
 * A princess wake-up reward as a read-only pair of a reward kind and an integer value.
 */
namespace Passage.Assets.Scripts.GameManagment.Enums {
    public interface IPrincessWakeUpReward {
        PrincessWakeUpRewardType Type { get; }
        int Value { get; }
    }
}
