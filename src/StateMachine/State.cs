/*
 * A node of the polled state machine, identified by an arbitrary object. It holds an ordered list
 * of outgoing transitions and three optional callbacks. The machine runs these callbacks on entry,
 * on every Update while the state is current, and on exit.
 */
using System;
using System.Collections.Generic;

namespace Passage.Assets.Scripts.StateMachine
{
    public class State
    {
        /// <summary>
        /// In the shown machine, the id is read only to build the trace log line for a transition.
        /// </summary>
        private readonly object _id;
        /// <summary>
        /// Order matters here. The machine takes the first transition whose condition is true, so
        /// an earlier-added transition wins over a later one.
        /// </summary>
        private readonly List<Transition> _transitions;

        /// <summary>
        /// Any of the three tasks may be null. The machine skips null tasks rather than calling
        /// them.
        /// </summary>
        private Action _beginTask;
        private Action _updateTask;
        private Action _endTask;

        public State(object id)
        {
            _id = id;
            _transitions = new List<Transition>();
        }

        // Properties
        //
        public object Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Returns the live list, so adding through this property has the same effect as
        /// AddTransition.
        /// </summary>
        public IList<Transition> Transitions
        {
            get
            {
                return _transitions;
            }
        }

        public Action BeginTask
        {
            get
            {
                return _beginTask;
            }
            set
            {
                _beginTask = value;
            }
        }

        public Action UpdateTask
        {
            get
            {
                return _updateTask;
            }
            set
            {
                _updateTask = value;
            }
        }

        public Action EndTask
        {
            get
            {
                return _endTask;
            }
            set
            {
                _endTask = value;
            }
        }

        // Methods
        //
        public void AddTransition(Transition stateTransition)
        {
            _transitions.Add(stateTransition);
        }
    }
}
