/*
 * Defines the reward kinds for a princess wake-up, each reporting a fixed Type. The soft and hard
 * coin rewards carry their amount in Value. The maze element and wardrobe element rewards report a
 * Value of 0 and carry their item in a property of their own. Callers therefore need to check Type
 * before reading the payload through the concrete class.
 */
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.PlayerCustomization;

namespace Passage.Assets.Scripts.GameManagment.Enums
{
    public class SoftCoinsPrincessWakeUpReward : IPrincessWakeUpReward
    {

        public SoftCoinsPrincessWakeUpReward(int value)
        {
            Value = value;
        } 

        public PrincessWakeUpRewardType Type { get { return PrincessWakeUpRewardType.SoftCoins; } }
        public int Value { get; private set; }
    }
    public class HardCoinsPrincessWakeUpReward : IPrincessWakeUpReward
    {

        public HardCoinsPrincessWakeUpReward(int value)
        {
            Value = value;
        } 

        public PrincessWakeUpRewardType Type { get { return PrincessWakeUpRewardType.HardCoins; } }
        public int Value { get; private set; }
    }

    public class MazeElementPrincessWakeUpReward : IPrincessWakeUpReward
    {

        public MazeElementPrincessWakeUpReward(InventoryBoardObject mazeElement)
        {
            MazeElement = mazeElement;
        }

        public PrincessWakeUpRewardType Type { get { return PrincessWakeUpRewardType.MazeElement; } }
        /// <summary>
        /// Always 0, because this reward's payload is the maze element and not an amount.
        /// </summary>
        public int Value { get { return 0; } }
        public InventoryBoardObject MazeElement {get;private set;}
    }

    public class WardrobeElementPrincessWakeUpReward : IPrincessWakeUpReward
    {
        public WardrobeElementPrincessWakeUpReward(PlayerCustomizationItem wardrobeElement)
        {
            WardrobeElement = wardrobeElement;
        }

        public PrincessWakeUpRewardType Type { get { return PrincessWakeUpRewardType.WardrobeElement; } }
        /// <summary>
        /// Always 0, because this reward's payload is the wardrobe item.
        /// </summary>
        public int Value { get { return 0; } }


        public PlayerCustomizationItem WardrobeElement { get; private set; }
    }

}
