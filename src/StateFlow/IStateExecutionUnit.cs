/*
 * Work that a state runs through Enter, Update and Exit.
 */
namespace Passage.Assets.Scripts.StateFlow
{
    public interface IStateExecutionUnit
    {
        void Enter();

        void Update();

        void Exit();
    }
}
