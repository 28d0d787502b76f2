/*
 * Turns a cannon tower level object into a descriptor and passes it through the shared
 * upgradable-descriptor modifier before returning it. The descriptor holds the tower's placement,
 * firing delay and interval, rotation settings, Guid, upgrade Level and flags.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    using Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors.Modifiers;
    using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers;
    using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

    /// <summary>
    /// This is the descriptor for cannon tower board object.
    /// </summary>
    public class CannonTowerBoardObjectDescriptor : UpgradableBoardObjectDescriptor
    {
        public CannonTowerBoardObjectDescriptor()
        {
        }

        public int Delay { get; set; }

        public int ShootInterval { get; set; }

        public int RotationDirection { get; set; }

        public RotatingTowerFireDirectionMode FireDirectionMode { get; set; }

        /// <summary>
        /// Every field, Level included, is set in the initializer before Modify runs, so the
        /// modifier sees the complete descriptor; the same instance is returned after it has been
        /// modified.
        /// </summary>
        public static CannonTowerBoardObjectDescriptor Create(CannonTowerLevelObject levelObject)
        {
            var descriptor = new CannonTowerBoardObjectDescriptor()
            {
                Position = levelObject.Position,
                FacingDirection = levelObject.FacingDirection,
                Delay = levelObject.Delay,
                ShootInterval = levelObject.ShootInterval,
                RotationDirection = levelObject.RotationDirection,
                FireDirectionMode = levelObject.FireDirectionMode,
                Guid = levelObject.Guid,
                Level = levelObject.Level,
                IsApproved = levelObject.IsApproved,
                IsFree = levelObject.IsFree
            };

            UpgradableBoardObjectDescriptorModifier.Instance.Modify(descriptor);

            return descriptor;
        }
    }
}
