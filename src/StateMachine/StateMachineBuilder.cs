/*
 * Assembles a StateMachine step by step. Each created state is registered in creation order, so
 * the first one created becomes the entry state. Transitions are made through the injected factory
 * and attached either to a source state or to the machine's any-state list. Per-state transitions
 * get ids 1, 2, 3 and so on from a pre-increment. Any-state transitions reuse the current count
 * without incrementing it. For example, two AddTransition calls followed by AddAnyStateTransition
 * give ids 1, 2 and 2. GetStateMachine returns the same machine the builder keeps changing.
 */
using System;

namespace Passage.Assets.Scripts.StateMachine
{
	public class StateMachineBuilder 
	{
        private readonly StateMachine _stateMachine;
        private readonly ITransitionFactory _transitionFactory;

        private int _transitionCount;

		public StateMachineBuilder(ITransitionFactory transitionFactory)
		{
            _stateMachine = new StateMachine();
            _transitionFactory = transitionFactory;
        }

        public StateMachine GetStateMachine()
        {
            return _stateMachine;
        }

        /// <summary>
        /// Any of the three tasks may be passed as null. The machine skips null tasks.
        /// </summary>
        public State CreateState(object id, Action beginTask, Action udpateTask, Action endTask)
        {
            var state = CreateState(id);
            state.BeginTask = beginTask;
            state.UpdateTask = udpateTask;
            state.EndTask = endTask;
            return state;
        }

        /// <summary>
        /// The state is added to the machine immediately. The order of CreateState calls therefore
        /// decides which state Run enters first.
        /// </summary>
        public State CreateState(object id)
        {
            var state = new State(id);
            _stateMachine.AddState(state);
            return state;
        }

	    public void AddTransition(State sourceState, State targetState, Func<bool> condition)
	    {
	        // The pre-increment gives the first per-state transition id 1 and each later one the
	        // next number.
	        var stateTransition = _transitionFactory.Create(++_transitionCount, targetState, condition, null);
	        sourceState.AddTransition(stateTransition);
	    }

	    public void AddTransition(State sourceState, State targetState, Func<bool> condition, Action<State, Transition> transitionAction)
	    {
	        var stateTransition = _transitionFactory.Create(++_transitionCount, targetState, condition, transitionAction);
	        sourceState.AddTransition(stateTransition);
	    }

	    public void AddAnyStateTransition(State targetState, Func<bool> condition)
	    {
	        // The id is the count of per-state transitions so far and is not incremented. Before
	        // any AddTransition call, it is 0.
	        var anyStateTransition = _transitionFactory.Create(_transitionCount, targetState, condition, null);
            _stateMachine.AddAnyStateTransition(anyStateTransition);
	    }

        public void AddAnyStateTransition(State targetState, Func<bool> condition, Action<State, Transition> transitionAction)
	    {
	        var anyStateTransition = _transitionFactory.Create(_transitionCount, targetState, condition, transitionAction);
            _stateMachine.AddAnyStateTransition(anyStateTransition);
	    }
	}
}
