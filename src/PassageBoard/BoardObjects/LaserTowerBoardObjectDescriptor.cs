/*
 * Builds a laser tower descriptor from its level object. Timing, rotation and fire mode settings
 * are copied alongside position, facing, Guid, level and the approval and free flags, and the
 * shared upgrade modifier may then replace the level.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors.Modifiers;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class LaserTowerBoardObjectDescriptor : UpgradableBoardObjectDescriptor
    {
        public int Delay { get; set; }
        public int InactivityTime { get; set; }
        public int RotationDirection { get; set; }
        public RotatingTowerFireDirectionMode FireDirectionMode { get; set; }

        public static LaserTowerBoardObjectDescriptor Create(LaserTowerLevelObject levelObject)
        {
            // Here the level object already names its field InactivityTime, so every timing and
            // rotation value maps across one to one.
            var descriptor = new LaserTowerBoardObjectDescriptor
                                          {
                                              Position = levelObject.Position,
                                              FacingDirection = levelObject.FacingDirection,
                                              Delay = levelObject.Delay,
                                              InactivityTime = levelObject.InactivityTime,
                                              RotationDirection = levelObject.RotationDirection,                                              
                                              FireDirectionMode = levelObject.FireDirectionMode,
                                              Guid = levelObject.Guid,
                                              Level = levelObject.Level,
                                              IsApproved = levelObject.IsApproved,                                              
                                              IsFree = levelObject.IsFree
                                          };
            // Modify reads Guid and Level, so it runs only after the initializer has copied both.
            UpgradableBoardObjectDescriptorModifier.Instance.Modify(descriptor);
            return descriptor;
        }
    }
}
