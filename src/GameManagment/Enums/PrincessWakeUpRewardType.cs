/*
 * Kinds of reward an IPrincessWakeUpReward carries: one of two currencies or one of two element
 * kinds.
 */
namespace Passage.Assets.Scripts.GameManagment.Enums {
    public enum PrincessWakeUpRewardType {
        SoftCoins = 0,
        HardCoins = 1,
        WardrobeElement = 2,
        MazeElement = 3
    }
}
