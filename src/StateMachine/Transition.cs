/*
 * An edge of the state machine. It holds an id, a target state, a condition and an optional
 * action, all fixed at construction. The machine polls CheckTrigger on each Update, and when the
 * transition fires it calls CallTransitionAction before switching to TargetState.
 */
using System;

namespace Passage.Assets.Scripts.StateMachine
{
    public class Transition
    {
        // Constructors
        //
        public Transition(int id, State targetState, Func<bool> condition, Action<State, Transition> transitionAction)
        {
            Id = id;
            TargetState = targetState;
            Condition = condition;
            TransitionAction = transitionAction;
        }

        // Properties
        //
        public int Id
        {
            get;
            private set;
        }

        /// <summary>
        /// Being virtual, the target can be overridden by a subclass, and the machine reads it when
        /// logging and when switching state.
        /// </summary>
        public virtual State TargetState
        {
            get;
            private set;
        }

        protected Func<bool> Condition
        {
            get;
            private set;
        }

        protected Action<State, Transition> TransitionAction
        {
            get;
            private set;
        }

        // Methods
        //
        public bool CheckTrigger()
        {
            // The condition is called directly, so a transition built with a null condition throws
            // a NullReferenceException the first time it is checked.
            return Condition();
        }

        public void CallTransitionAction(State sourceState)
        {
            if (TransitionAction != null)
            {
                // The action receives the state being left and this transition. A null action is
                // skipped.
                TransitionAction(sourceState, this);
            }
        }
    }
}
