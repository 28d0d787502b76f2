/*
 * Holds one shared, stateless instance whose Modify overwrites a descriptor's Level with the value
 * OfflineLevelFinishUpgradeController returns for that descriptor's Guid and current Level.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors.Modifiers
{
    public class UpgradableBoardObjectDescriptorModifier
    {
        public readonly static UpgradableBoardObjectDescriptorModifier Instance = new UpgradableBoardObjectDescriptorModifier();

        public void Modify(UpgradableBoardObjectDescriptor descriptor)
        {
            descriptor.Level = OfflineLevelFinishUpgradeController.Instance.GetLevelWithUpgradeCheck(descriptor.Guid, descriptor.Level);
        }
    }
}
