/*
 * Builds a rotating tower descriptor from its level object, copying delay, active and inactive
 * times and rotation direction along with position, facing, Guid, level and the approval and free
 * flags.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors.Modifiers;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class RotatingTowerBoardObjectDescriptor : UpgradableBoardObjectDescriptor
    {
        public int Delay { get; set; }
        public int InActiveTime { get; set; }
        public int ActiveTime { get; set; }
        public int RotationDirection { get; set; }

        public static RotatingTowerBoardObjectDescriptor Create(RotatingTowerLevelObject levelObject)
        {
            var descriptor = new RotatingTowerBoardObjectDescriptor
                                              {
                                                  Position = levelObject.Position,
                                                  FacingDirection = levelObject.FacingDirection,
                                                  Delay = levelObject.Delay,
                                                  ActiveTime = levelObject.ActiveTime,
                                                  InActiveTime = levelObject.InActiveTime,
                                                  RotationDirection = levelObject.RotationDirection,
                                                  Guid = levelObject.Guid,
                                                  Level = levelObject.Level,
                                                  IsApproved = levelObject.IsApproved,                                                  
                                                  IsFree = levelObject.IsFree
                                              };
            // Applied last, once Guid and Level are set, so the upgrade check works on the copied
            // values and may replace Level.
            UpgradableBoardObjectDescriptorModifier.Instance.Modify(descriptor);
            return descriptor;
        }
    }
}
