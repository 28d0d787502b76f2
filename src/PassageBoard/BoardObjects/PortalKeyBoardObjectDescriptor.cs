/*
 * Builds a portal key descriptor by copying position, facing, portal type and the approval and
 * free flags from its level object. Keys carry no upgrade level, so no modifier runs.
 */
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class PortalKeyBoardObjectDescriptor : BoardObjectDescriptor
    {
        public PortalBoardObjectType PortalType { get; set; }

        public static PortalKeyBoardObjectDescriptor Create(PortalKeyLevelObject levelObject)
        {
            return new PortalKeyBoardObjectDescriptor
                {
                    Position = levelObject.Position,
                    FacingDirection = levelObject.FacingDirection,
                    PortalType = levelObject.PortalType,
                    IsApproved = levelObject.IsApproved,                    
                    IsFree = levelObject.IsFree
                };
        }
    }
}
