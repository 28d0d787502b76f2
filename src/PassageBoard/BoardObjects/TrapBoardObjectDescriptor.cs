/*
 * Builds a trap descriptor holding only the common fields: position, facing, Guid, level and the
 * approval and free flags.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors.Modifiers;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class TrapBoardObjectDescriptor : UpgradableBoardObjectDescriptor
    {
        public static TrapBoardObjectDescriptor Create(TrapLevelObject levelObject)
        {
            var descriptor = new TrapBoardObjectDescriptor
                                        {
                                            Position = levelObject.Position,
                                            FacingDirection = levelObject.FacingDirection,
                                            Guid = levelObject.Guid, 
                                            Level = levelObject.Level,
                                            IsApproved = levelObject.IsApproved,                                            
                                            IsFree = levelObject.IsFree
                                        };
            // The upgrade modifier runs last because it reads the copied Guid and Level and writes
            // Level back.
            UpgradableBoardObjectDescriptorModifier.Instance.Modify(descriptor);
            return descriptor;
        }            
    }
}
