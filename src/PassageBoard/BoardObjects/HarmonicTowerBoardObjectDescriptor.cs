/*
 * Builds a harmonic tower descriptor from its level object, carrying the delay, inactivity time,
 * rotation direction and fire direction mode alongside the common position, facing, Guid, level
 * and flags, and then applies the upgrade modifier.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors.Modifiers;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class HarmonicTowerBoardObjectDescriptor : UpgradableBoardObjectDescriptor
    {
        public int Delay { get; set; }
        public int InactivityTime { get; set; }
        public int RotationDirection { get; set; }
        public RotatingTowerFireDirectionMode FireDirectionMode { get; set; }

        public static HarmonicTowerBoardObjectDescriptor Create(HarmonicTowerLevelObject levelObject)
        {
            var descriptor = new HarmonicTowerBoardObjectDescriptor
                {
                    Position = levelObject.Position,
                    FacingDirection = levelObject.FacingDirection,
                    Delay = levelObject.Delay,
                    InactivityTime = levelObject.InActiveTime,
                    RotationDirection = levelObject.RotationDirection,
                    FireDirectionMode = levelObject.FireDirectionMode,
                    Guid = levelObject.Guid,
                    Level = levelObject.Level,
                    IsApproved = levelObject.IsApproved,                    
                    IsFree = levelObject.IsFree
                };
            // Called last so Modify sees the copied Guid and Level.
            UpgradableBoardObjectDescriptorModifier.Instance.Modify(descriptor);
            return descriptor;
        }
    }
}
