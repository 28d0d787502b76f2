/*
 * Upgradable object with a Guid string and a level.
 */
namespace Passage.Assets.Scripts.PassageBoard
{
    public interface IUpgradableObject
    {
        string Guid { get; set; }

        int Level { get; set; }
    }
}
