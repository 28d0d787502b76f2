/*
 * Level-pass rewards: a random reward is drawn from whether the level is online, the player's and
 * author's scores, a second-chance flag and the door count, or a princess reward is taken by rank.
 * CollectReward applies a reward with an optional level number, and two properties give the
 * try-again price in gems or coins.
 */
using Passage.Assets.Scripts.GameManagment.Enums;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface ILevelPassRewardManager
    {
        ILevelPassReward GetRandomReward(bool isOnlineLevel, int score, int authorScore, bool isSecondChance,
            int doorCount);

        ILevelPassReward GetPrincessReward(int princessRank);

        void CollectReward(ILevelPassReward reward, int? levelNumber);

        int TryAgainGemsCost { get; }

        int TryAgainCoinsCost { get; }

        int GetPrincessCount();

        void Initialize();
    }
}
