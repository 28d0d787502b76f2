/*
 * Builds a spikes descriptor from its level object, copying the delay and the active and inactive
 * durations with position, facing, Guid, level and the approval and free flags, and then applies
 * the upgrade modifier.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors.Modifiers;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class SpikesBoardObjectDescriptor : UpgradableBoardObjectDescriptor
    {
        public int DelayInSeconds { get; set; }
        public int InactivityTime { get; set; }
        public int ActivityTime { get; set; }

        public static SpikesBoardObjectDescriptor Create(SpikesLevelObject levelObject)
        {
            var descriptor = new SpikesBoardObjectDescriptor
                                         {
                                             Position = levelObject.Position,
                                             FacingDirection = levelObject.FacingDirection,                                             
                                             DelayInSeconds = levelObject.DelayInSeconds,
                                             ActivityTime = levelObject.ActiveTimeInSeconds,
                                             InactivityTime = levelObject.InActiveTimeInSeconds,
                                             Guid = levelObject.Guid,
                                             Level = levelObject.Level,
                                             IsApproved = levelObject.IsApproved,                                             
                                             IsFree = levelObject.IsFree
                                         };
            // Runs after the initializer since Modify reads Guid and Level.
            UpgradableBoardObjectDescriptorModifier.Instance.Modify(descriptor);
            return descriptor;
        }
    }
}
