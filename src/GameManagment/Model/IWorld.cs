/*
 * Read-only world with an id, a number and an unlocked state.
 */
namespace Passage.Assets.Scripts.GameManagment.Model
{
    public interface IWorld
    {
        string Id { get; }

        int Number { get; }

        bool IsUnlocked { get; }
    }
}
