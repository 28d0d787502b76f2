/*
 * Builds a floor-hole descriptor from an acid level object, copying position, facing, Guid, level
 * and the approval and free flags, and then applying the shared upgrade modifier.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors.Modifiers;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class FloorHoleBoardObjectDescriptor : UpgradableBoardObjectDescriptor
    {
        public static FloorHoleBoardObjectDescriptor Create(AcidLevelObject levelObject)
        {
            var descriptor = new FloorHoleBoardObjectDescriptor                 
                                            {
                                                Position = levelObject.Position,
                                                FacingDirection = levelObject.FacingDirection,
                                                Guid = levelObject.Guid,
                                                Level = levelObject.Level,
                                                IsApproved = levelObject.IsApproved,                                                
                                                IsFree = levelObject.IsFree
                                            };
            // Runs after the initializer because Modify reads Guid and Level and may replace Level
            // with the upgrade-checked value.
            UpgradableBoardObjectDescriptorModifier.Instance.Modify(descriptor);
            return descriptor;
        }
    }
}
