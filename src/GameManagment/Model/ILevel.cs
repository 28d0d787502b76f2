/*
 * Read-only view of a level: id, name, world and level numbers, completed and running state, and
 * coins. Stars and score are nullable.
 */
namespace Passage.Assets.Scripts.GameManagment.Model
{
    public interface ILevel
    {
        string Id { get; }

        string Name { get; }

        int WorldNumber { get; }

        int Number { get; }

        bool IsCompleted { get; }

        bool IsRunning { get; }

        int? Stars { get; }

        int? Score { get; }

        int Coins { get; }
    }
}
