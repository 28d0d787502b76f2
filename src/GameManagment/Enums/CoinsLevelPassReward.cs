/*
 * Level pass reward of type Coins that carries the coin amount given to its constructor.
 */
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment.Enums
{
    public class CoinsLevelPassReward : ILevelPassReward
    {

        public CoinsLevelPassReward(int value)
        {
            Value = value;
        } 

        public LevelPassRewardType Type { get { return LevelPassRewardType.Coins; } }
        public int Value { get; private set; }
    }

}
