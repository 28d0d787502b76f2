/*
 * The default ITransitionFactory for StateMachineBuilder, which builds a plain Transition from
 * exactly the given arguments.
 */
using System;

namespace Passage.Assets.Scripts.StateMachine
{
	public class TransitionFactory : ITransitionFactory
	{
	    public Transition Create(int id, State targetState, Func<bool> condition, Action<State, Transition> transitionAction)
	    {
	        return new Transition(id, targetState, condition, transitionAction);
	    }
	}
}
