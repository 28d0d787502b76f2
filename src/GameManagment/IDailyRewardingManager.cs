/*
 * Declares daily rewards: get one, then grant it either plainly or doubled.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public interface IDailyRewardingManager
    {
        void Initialize();
        DailyReward GetDailyReward();
        void Reward(DailyReward reward);
        void DoubleReward(DailyReward reward);
    }
}
