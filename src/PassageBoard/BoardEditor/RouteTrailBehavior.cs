/*
 * Animates a throwaway trail object along a board route and then destroys it. InitiateTrail turns
 * a route into a closed loop that starts at a chosen node and sets _canMove. A two-state machine,
 * built in Start and stepped each FixedUpdate, leaves Idle once _canMove is true. The Move state
 * walks the loop one segment at a time by linear interpolation through MovingBoardObjectBehavior
 * and clears MovementInProgress after the last node; MovingStateEnd, registered as the Move
 * state's last callback, destroys the game object. InitiateTrail must run before the machine
 * leaves Idle, because the Move callbacks index _actualRoute.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardEditor
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BoardObjects;
    using StateMachine;
    using UnityEngine;

    public class RouteTrailBehavior : MonoBehaviour
    {
        private MovingBoardObjectBehavior _movingBoardObject;
        private TrailRenderer _trailRenderer;
        private Vector2 _movingBoardObjectMoveFrom;
        private Vector2 _targetMoveDistance;
        private float _targetMoveTime;
        private float _currMoveTime;
        private bool _canMove;
        private Vector2[] _actualRoute;
        private int _actualNode;

        private StateMachine _internalStateMachine;

        public bool MovementInProgress { get; set; }

        private void Start()
        {
            this._movingBoardObject = this.GetComponent<MovingBoardObjectBehavior>();
            this._trailRenderer = this.GetComponent<TrailRenderer>();
            this._trailRenderer.sortingLayerName = "AboveWall";
            this._trailRenderer.sortingOrder = 10;
            this.InitializeStateMachine();
            this._internalStateMachine.Run();
        }

        private void FixedUpdate()
        {
            this._internalStateMachine.Update();
        }

        public void InitiateTrail(Vector2[] route, int routeOffset)
        {
            // Fewer than two points give no segment to walk, so the trail never starts.
            if (route == null || route.Length < 2)
            {
                return;
            }

            var routeReversed = new List<Vector2>();

            // An open route [A,B,C] gets its reverse, minus the repeated end, appended, giving
            // [A,B,C,B,A]; a route whose first and last points already match is used as it is.
            if (route[0] != route[route.Length - 1])
            {
                routeReversed = route.Reverse().ToList();
                routeReversed.RemoveAt(0);
            }

            var whole = route.Concat(routeReversed).ToArray();

            // Rotates the loop to start at index routeOffset; Skip(1) drops the first node because
            // the last node already equals it. With [A,B,C,B,A] and offset 1, front [B,C,B,A] plus
            // end [B] gives [B,C,B,A,B].
            var routeEnd = whole.Skip(1).Take(routeOffset).ToList();
            var routeFront = whole.Skip(routeOffset).ToList();

            this._actualRoute = routeFront.Concat(routeEnd).ToArray();
            this._canMove = true;
        }

        private void InitializeStateMachine()
        {
            var builder = new StateMachineBuilder(new TransitionFactory());

            var idle = builder.CreateState((int)TrailState.Idle);
            var move = builder.CreateState((int)TrailState.Move, this.MovingStateBegin, this.MovingStateUdpate, this.MovingStateEnd);

            builder.AddTransition(idle, move, this.CanSwitchFromIdleToMoving);
            builder.AddTransition(move, idle, this.CanSwitchFromMovingToIdle);

            this._internalStateMachine = builder.GetStateMachine();
        }

        private void MovingStateBegin()
        {
            this.MovementInProgress = true;
            this._actualNode = 1;
            // Time per segment shrinks as the route grows: 9 nodes give 0.15 / 3 = 0.05 s per
            // segment, so the whole walk of 8 segments takes 0.4 s.
            this._targetMoveTime = 0.15f / (float)Math.Sqrt(this._actualRoute.Length);
            this._movingBoardObject.EnableMovingState(Vector2.zero);

            this.SetMoveVector();
        }

        private void MovingStateUdpate()
        {
            Func<float, float> easingFunc = x => x;

            // Uses fixedDeltaTime because this runs from FixedUpdate. When a segment's time runs
            // out, the next segment starts at its own origin with the timer reset, so the
            // interpolation fraction stays within [0, 1).
            this._currMoveTime += Time.fixedDeltaTime;
            if (this._currMoveTime >= this._targetMoveTime)
            {
                this._actualNode++;
                // Past the last node the object leaves its moving state and MovementInProgress
                // goes false, which skips the final MovePosition and lets the machine switch out
                // of Move.
                if (this._actualNode >= this._actualRoute.Length)
                {
                    this._movingBoardObject.DisableMovingState();
                    this.MovementInProgress = false;
                }
                else
                {
                    this.SetMoveVector();
                }
            }
            
            if (this.MovementInProgress)
            {
                this._movingBoardObject.MovePosition(
                    this._movingBoardObjectMoveFrom +
                    easingFunc(this._currMoveTime / this._targetMoveTime) * this._targetMoveDistance);
            }
        }

        public void MovingStateEnd()
        {
            this._canMove = false;
            Destroy(this.gameObject);
        }

        /// <summary>
        /// A segment runs from node _actualNode - 1 to node _actualNode; resetting the timer here
        /// restarts the interpolation at the segment's origin.
        /// </summary>
        private void SetMoveVector()
        {
            this._movingBoardObjectMoveFrom = this._actualRoute[this._actualNode - 1];
            this._targetMoveDistance = this._actualRoute[this._actualNode] - this._movingBoardObjectMoveFrom;
            this._currMoveTime = 0;
        }

        private bool CanSwitchFromIdleToMoving()
        {
            return this._canMove;
        }

        private bool CanSwitchFromMovingToIdle()
        {
            return !this.MovementInProgress;
        }
    }
}
