/*
 * Level pass reward of type Princess whose Value holds the princess rank passed to its
 * constructor.
 */
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment.Enums
{
    public class PrincessLevelPassReward : ILevelPassReward
    {
        public PrincessLevelPassReward(int rank)
        {
            Value = rank;
        } 

        public LevelPassRewardType Type { get { return LevelPassRewardType.Princess; } }
        public int Value { get; private set; }
    }

}
