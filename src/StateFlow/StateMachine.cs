/*
 * Declares an empty StateMachine class and a State that exposes an execution unit and transitions,
 * both with private setters.
 */
namespace Passage.Assets.Scripts.StateFlow
{
    public class StateMachine
    {
		
    }
    public class State : IState
    {
        public IStateExecutionUnit ExecutionUnit { get; private set; }
        public IIndexedCollection<ITransition> Transitions { get; private set; }
        
    }
}
