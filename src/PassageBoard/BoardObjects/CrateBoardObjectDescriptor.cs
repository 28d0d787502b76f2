/*
 * Turns a crate level object into a board descriptor by copying its position, facing direction,
 * crate type and approval and free flags. Crates carry no upgrade level, so no upgrade modifier
 * runs here.
 */
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class CrateBoardObjectDescriptor : BoardObjectDescriptor
    {
        public CrateBoardObjectType CrateType { get; set; }

        public static CrateBoardObjectDescriptor Create(CrateLevelObject levelObject)
        {
            return new CrateBoardObjectDescriptor
                {
                    Position = levelObject.Position,
                    FacingDirection = levelObject.FacingDirection,
                    CrateType = levelObject.CrateType,
                    IsApproved = levelObject.IsApproved,                    
                    IsFree = levelObject.IsFree
                };
        }
    }    
}
