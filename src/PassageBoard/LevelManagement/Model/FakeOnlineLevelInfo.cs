/*
 * Level info built from a LevelComplexInfo whose level type is fixed at construction; it also
 * carries an online player's data, and failing the level does nothing.
 */
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    public class FakeOnlineLevelInfo : BaseLevelInfo
    {
        private readonly LevelType _levelType;

        public FakeOnlineLevelInfo(LevelComplexInfo levelComplex, LevelType levelType, OnlinePlayerData player)
            : base(levelComplex)
        {
            _levelType = levelType;

            Player = player;
        }

        public override LevelType LevelType
        {
            get { return _levelType; }
        }

        public OnlinePlayerData Player
        {
            get;
            private set;
        }

        public override void FailLevel()
        {
        }
    }
}
