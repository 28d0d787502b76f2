/*
 * Creates a Transition from an ID, a target state, a condition and a transition action.
 */
using System;

namespace Passage.Assets.Scripts.StateMachine
{
    public interface ITransitionFactory
    {
        Transition Create(int id, State targetState, Func<bool> condition, Action<State, Transition> transitionAction);
    }
}
