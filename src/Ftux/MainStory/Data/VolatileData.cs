/*
 * Session state that story items read to decide whether they apply: each bool gates the CanExecute
 * of the item with the matching name, and CurrentScene is tested by IsCurrentScene. Unlike the
 * persisted classes it is not marked Serializable.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Data
{
    public class VolatileData
    {
        /// <summary>
        /// Compared with ==, so exact spelling and case matter; null matches none of the scene
        /// names the items pass.
        /// </summary>
        public string CurrentScene { get; set; }

        public bool PrincessStartedWakingUp { get; set; }

        public bool CastleNameEntered { get; set; }

        public bool PrincessWokenUpAndPrizeGiven { get; set; }

        public bool LeaderboardsExplained { get; set; }
        public bool WardrobeExplained { get; set; }

        public bool TreasuryExplained { get; set; }

        public bool FakeDefenseLogWatched { get; set; }
        public bool FakeDefenseLogRevenged { get; set; }

        public bool BuildingMazeChoosed { get; set; }
        public bool BuildingMazePostponed { get; set; }

        public bool MoneyForEditorGiven { get; set; }

        public bool FloorCreated { get; set; }
        public bool FreeSpikesCreated { get; set; }
        public bool LevelApproved { get; set; }

        public bool FirstOnlineLevelPlayStarted { get; set; }

        public bool RewardForBuildingMazeCollected { get; set; }
    }
}
