/*
 * Builds a portal descriptor by copying position, facing, portal type and the approval and free
 * flags from its level object. Portals carry no upgrade level, so no modifier runs.
 */
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class PortalBoardObjectDescriptor : BoardObjectDescriptor
    {
        public PortalBoardObjectType PortalType { get; set; }

        public static PortalBoardObjectDescriptor Create(PortalLevelObject levelObject)
        {
            return new PortalBoardObjectDescriptor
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
