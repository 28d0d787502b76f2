/*
 * Kinds of reward a level pass can yield; ILevelPassReward.Type holds one of them.
 */
namespace Passage.Assets.Scripts.GameManagment.Enums
{
    public enum LevelPassRewardType
    {
        Coins = 0,
        Gem = 1,
        Princess = 2
    }
}
