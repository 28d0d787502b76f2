/*
 * An immutable holder that pairs a level with a display mode and a point result; all three are set
 * once in the constructor, and their private setters keep them fixed afterwards.
 */
using Passage.Assets.Scripts.GameManagment.Model;

namespace Passage.Assets.Scripts.LevelBoard
{
    public class LevelBoardDetails
    {
        public LevelBoardDetails(ILevel level, LevelBoardDetailsMode mode, LevelPointResult point)
        {
            Level = level;
            Mode = mode;
            Point = point;
        }

        public ILevel Level
        {
            get;
            private set;
        }

        public LevelBoardDetailsMode Mode
        {
            get;
            private set;
        }

        public LevelPointResult Point
        {
            get;
            private set;
        }
    }
}
