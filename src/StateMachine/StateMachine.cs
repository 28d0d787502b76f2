/*
 * Runs a polled finite state machine. Run enters the first added state and runs its begin task.
 * Each Update looks for a transition whose condition is true, first on the current state and then
 * on the any-state list. It takes at most one such transition per call: the end task, the
 * transition action, the state switch and the begin task, in that order. It then runs the update
 * task of whatever state is now current. Run, Stop and Update all hold the same lock, so they
 * never interleave across threads.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.Logging;

namespace Passage.Assets.Scripts.StateMachine
{
    public class StateMachine
    {
        /// <summary>
        /// The tasks run while this lock is held. A task on the same thread may re-enter, since
        /// Monitor locks are reentrant, but another thread calling Update waits until the task
        /// finishes.
        /// </summary>
        private readonly object _syncRoot;
        
        private bool _isRunning;
        private State _currentState;

        private readonly IList<State> _states;
        private readonly State _anyState;

        public StateMachine()
        {
            _syncRoot = new object();

            _states = new List<State>();
            // A hidden state with a fresh Guid id. It is never added to _states and never becomes
            // current, and only serves to hold the transitions checked from every state.
            _anyState = new State(Guid.NewGuid());
        }

        // Properties
        //
        public bool IsRunning
        {
            get
            {
                return _isRunning;
            }
        }

        public State CurrentState
        {
            get
            {
                return _currentState;
            }
        }

        /// <summary>
        /// First state on the list is entry state.
        /// </summary>
        public IList<State> States
        {
            get
            {
                return _states;
            }
        }

        public IList<Transition> AnyStateTransitions
        {
            get
            {
                return _anyState.Transitions;
            }
        }

        // Methods
        //
        public void AddStates(params State[] states)
        {
            foreach (var state in states)
            {
                AddState(state);
            }
        }

        public void AddState(State state)
        {
            _states.Add(state);
        }

        public void AddAnyStateTransition(Transition anyStateTransition)
        {
            _anyState.AddTransition(anyStateTransition);
        }

        public void Run()
        {
            lock (_syncRoot)
            {
                // The entry state is index 0, so Run with no states throws
                // ArgumentOutOfRangeException. Calling Run again restarts at the entry state
                // without running the current state's end task.
                _currentState = _states[0];
                ExecuteTaskIfNotNull(_currentState.BeginTask);
                
                _isRunning = true;
            }
        }

        public void Stop()
        {
            lock (_syncRoot)
            {
                // Stop only clears the flag. No end task runs, and a later Run restarts from the
                // entry state.
                _isRunning = false;
            }
        }

        public void Update()
        {
            lock (_syncRoot)
            {
                if (_isRunning)
                {
                    // At most one transition is taken per Update. For example, if A to B and B to
                    // C are both already true, the first Update moves to B and runs B's update
                    // task, and the second Update moves to C.
                    Transition transition = FindActiveTransition();
                    if (transition != null)
                    {
                        LogDispatcher.Log(LogLevel.Trace, CurrentState.Id + " -> " + transition.TargetState.Id, LogTag.StateMachine);
                        ExecuteTaskIfNotNull(CurrentState.EndTask);

                        // The action receives the state being left. It runs after that state's end
                        // task and before the target's begin task.
                        transition.CallTransitionAction(CurrentState);
                        _currentState = transition.TargetState;

                        ExecuteTaskIfNotNull(CurrentState.BeginTask);
                    }
                    ExecuteTaskIfNotNull(CurrentState.UpdateTask);
                }
            }
        }

        // Helpers
        //
        protected void ExecuteTaskIfNotNull(Action stateTask)
        {
            if (stateTask != null)
            {
                stateTask();
            }
        }

        private Transition FindActiveTransition()
        {
            // The current state's own transitions take priority over any-state ones. An any-state
            // transition can target the current state itself. While its condition holds, each
            // Update then re-runs that state's end and begin tasks.
            return FindActiveTransition(CurrentState.Transitions) ?? FindActiveTransition(AnyStateTransitions);
        }

        private Transition FindActiveTransition(IList<Transition> transitions)
        {
            var count = transitions.Count;
            for (int i = 0; i < count; i++)
            {
                var transition = transitions[i];
                // Conditions are checked in list order and the search stops at the first true one.
                // Conditions further down the list are not called on that pass.
                if (transition.CheckTrigger())
                {
                    return transition;
                }
            }
            return null;
        }
    }
}
