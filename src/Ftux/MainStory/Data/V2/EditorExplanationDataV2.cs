/*
 * Serializable flags and amounts that drive the editor explanation: the offer of a reward for
 * building a maze, a forced editor tap and money grant, forced floor and free-spike creation, and
 * level approval. Story items set one step's flag and the item for that step's completion clears
 * it.
 */
using System;
namespace Passage.Assets.Scripts.Ftux.MainStory.Data.V2
{
    [Serializable]
    public class EditorExplanationDataV2
    {
        public bool OfferRewardForBuildingMaze { get; set; }
        public int NumberOfFailedRivalAttacksNeededForReward { get; set; }
        public bool RewardForBuildingMazeCollected { get; set; }

        public bool EditorEnabled { get; set; }
        public bool ForceToTapOnEditor { get; set; }

        public bool BuildingMazeChoosed { get; set; }

        public bool ForceToGiveMoneyForEditor { get; set; }
        /// <summary>
        /// Holds 10000 while ForceToGiveMoneyForEditor is true; MoneyForEditorGiven resets it to 0.
        /// </summary>
        public int AmountOfMoneyToGiveForEditor { get; set; }

        public bool ForceToCreateFloor { get; set; }
        public bool ForceToCreateFreeSpikes { get; set; }

        public bool ExplainDoubleApprovalOnSave { get; set; }

        public bool EditorItemUnlockedNotificationEnabled { get; set; }

        public bool LevelApprovalEnabled { get; set; }
        public bool LevelApproved { get; set; }
    }
}
