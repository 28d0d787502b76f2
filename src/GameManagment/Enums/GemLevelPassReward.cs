/*
 * Level pass reward of type Gem whose Value is fixed at 1 and takes no argument.
 */
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment.Enums
{
    public class GemLevelPassReward : ILevelPassReward
    {
        public GemLevelPassReward()
        { 
        }

        public LevelPassRewardType Type { get { return LevelPassRewardType.Gem; } }
        public int Value { get { return 1; } }
    }

}
