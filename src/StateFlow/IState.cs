/*
 * State made of its execution unit and its indexed transitions.
 */
namespace Passage.Assets.Scripts.StateFlow
{
    public interface IState
    {
        IStateExecutionUnit ExecutionUnit { get; }

        IIndexedCollection<ITransition> Transitions { get; }
    }
}
