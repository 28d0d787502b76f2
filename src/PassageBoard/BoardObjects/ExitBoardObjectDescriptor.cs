/*
 * Builds an exit descriptor from its level object and the level's key count; facing direction is
 * not copied.
 */
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class ExitBoardObjectDescriptor : BoardObjectDescriptor
    {
        public bool IsOpen { get; set; }

        public static ExitBoardObjectDescriptor Create(ExitLevelObject levelObject, int keysCount)
        {
            return new ExitBoardObjectDescriptor
                {
                    Position = levelObject.Position,
                    IsOpen = keysCount == 0,
                    IsApproved = levelObject.IsApproved,                    
                    IsFree = levelObject.IsFree
                };
        }
    }
}
