/*
 * Controls a pushable board block layered on a MovingBoardObjectBehavior. The pusher calls
 * BeginPush, then PushTo on each step, then EndPush. Without Slide the block stops at EndPush.
 * With Slide it keeps its speed, and SyncUpdate checks each tick whether the field ahead is
 * blocked by a wall, a blocking object, or a slower or differently moving object, and stops it
 * there. Nearby objects come from a child ProbeBehavior. An open floor hole in the same field
 * makes the block drop, which is latched.
 */
using System;

using Passage.Assets.Scripts.Mathematics;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;

using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
	public class PushableBoardObjectBehavior : MonoBehaviour, ISyncUpdatable
	{
		/// <summary>
		/// Squared lengths are compared to avoid a square root; 1.92 squared is 3.6864.
		/// </summary>
		private const float SameDirectionMinAllowedDistance = 1.92f;
		private const float SameDirectionMinAllowedDistanceSqr = SameDirectionMinAllowedDistance * SameDirectionMinAllowedDistance;
		private MovingBoardObjectBehavior _movingBoardObjectBehavior;
		private ProbeBehavior _probe;
		private PushableBoardObjectAudioBehavior _pushableBoardObjectAudioBehavior;

		/* 
		 * Note that pushing direction and moving direction may be opposite;
		 * but when we begin to push, the direction we stand and the direction
		 * we will start to push toward to will be the same.
		 */
		private Vector2 _pushDirection;
		private bool _slide;
		/// <summary>
		/// True between BeginPush and EndPush. While it is set, SyncUpdate skips the slide checks
		/// and PushTo is allowed.
		/// </summary>
		private bool _isDuringPush;
		/// <summary>
		/// Set by BeginPush. It suppresses the end-pushing sound when a slide that began as a try
		/// push stops.
		/// </summary>
		private bool _tryPushOnly;

		/// <summary>
		/// Setting Slide re-picks the pushing curves, because a sliding block uses a different
		/// PushingFunction.
		/// </summary>
		public bool Slide
		{
			get
			{
				return _slide;
			}
			set
			{
				_slide = value;
				SetupPushingFunctions();
			}
		}

		public Func<float, float> PushingTryFunction
		{
			get;
			private set;
		}

		public float PushingTryFunctionTime
		{
			get;
			set;
		}

		public Func<float, float> PushingFunction
		{
			get;
			private set;
		}

		public float PushingFunctionTime
		{
			get;
			set;
		}

		public int PushingAnimationSpeedLevel
		{
			get;
			set;
		}

		public SyncUpdater SyncUpdater
		{
			get;
			set;
		}

		public bool IsMoving
		{
			get
			{
				return _movingBoardObjectBehavior.IsInMovingState;
			}
		}

		/// <summary>
		/// Latched true by DropIntoHole and never reset in this class.
		/// PushableBoardObjectDisplayBehavior polls it to change sorting.
		/// </summary>
		public bool IsDroppedIntoHole
		{
			get;
			private set;
		}

		private void Start()
		{
			_movingBoardObjectBehavior = GetComponent<MovingBoardObjectBehavior>();
			_probe = GetComponentInChildren<ProbeBehavior>();
			// Replaces the moving behavior's free-movement check with this block's own rules.
			_movingBoardObjectBehavior.CanMoveInDirection = CanMoveInDirecton;

			SetupPushingFunctions();

			// SyncUpdater must be assigned before Start runs, or the block never receives
			// SyncUpdate calls.
			if (SyncUpdater != null)
				SyncUpdater.Register(this);
		}

		private void OnDestroy()
		{
			if (SyncUpdater != null)
				SyncUpdater.Unregister(this);
		}

		public void SyncUpdate(SyncUpdateInfo syncUpdateInfo)
		{
			// A block that is not moving only checks for an open hole beneath it.
			if (!_movingBoardObjectBehavior.IsInMovingState)
			{
				DropIntoHoleIfPossible();
				return;
			}
			else if (Slide && !_isDuringPush)
			{
				Vector2 stopAt;
				// A sliding block that is no longer being pushed tests the field ahead on each
				// tick. If it is blocked, the block is placed at stopAt and leaves the moving
				// state.
				bool canSlideFurther = CanSlideFurther(out stopAt);

				if (!canSlideFurther)
				{
					_movingBoardObjectBehavior.MovePosition(stopAt);
					_movingBoardObjectBehavior.DisableMovingState();

					if (_pushableBoardObjectAudioBehavior != null && !_tryPushOnly)
						_pushableBoardObjectAudioBehavior.EndPushing();
				}
			}
		}

		public void SetAudioBehavior(PushableBoardObjectAudioBehavior audioBehavior)
		{
			_pushableBoardObjectAudioBehavior = audioBehavior;
		}

		public void BeginPush(Vector2 direction,
		                      bool tryPushOnly)
		{
			_isDuringPush = true;
			_tryPushOnly = tryPushOnly;

			_pushDirection = direction;
			// Sets the moving direction, so other blocks' CanMoveInDirecton and CanSlideFurther
			// checks see this block as moving the same way.
			_movingBoardObjectBehavior.EnableMovingState(direction);

			if (_pushableBoardObjectAudioBehavior != null)
			{
				// A try push plays the blocked sound. A non-sliding push plays one complete-push
				// clip. A sliding push starts the begin and loop sounds, and SyncUpdate ends them
				// when the slide stops.
				if (tryPushOnly)
					_pushableBoardObjectAudioBehavior.Blocked();
				else if (!Slide)
					_pushableBoardObjectAudioBehavior.Push();
				else
					_pushableBoardObjectAudioBehavior.BeginPushing();
			}
		}

		public void PushTo(Vector2 position)
		{
			if (!_isDuringPush)
				throw new InvalidOperationException("Cannote push to position while not during push.");

			_movingBoardObjectBehavior.MovePosition(position);
		}

		public void EndPush()
		{
			_isDuringPush = false;

			// A sliding block is given a velocity equal to its current speed, and SyncUpdate takes
			// over from here. Otherwise the block checks for a hole before leaving the moving
			// state.
			if (Slide)
			{
				// The pushable object autmatically behaves itself starting from now.
				_movingBoardObjectBehavior.SetVelocity(_movingBoardObjectBehavior.Velocity.magnitude);
			}
			else
			{
				DropIntoHoleIfPossible();
				_movingBoardObjectBehavior.DisableMovingState();
			}
		}

		private void DropIntoHoleIfPossible()
		{
			// Once the block has dropped, no further hole checks run.
			if (IsDroppedIntoHole)
				return;

			TriggeredGameObjectsIterator tgos = _probe.TriggeredGameObjects;
			while (tgos.MoveNext())
			{
				ITriggeredGameObject triggeredGameObject = tgos.Current;
				IBoardObject boardObject = triggeredGameObject.AsBoardObject();

				if (boardObject == null)
					continue;

				IGroupingProperties groupingPropertiesOfTriggered = GroupingPropertiesResolver.Instance.Resolve(triggeredGameObject);

				if (!NeedsDropIntoHole(groupingPropertiesOfTriggered, triggeredGameObject.GameObject))
					continue;

				// Only a hole in the same field as the block counts.
				if (!MovementVerifier.OccupiesSameField(_movingBoardObjectBehavior.Position, triggeredGameObject.OnTriggerPosition))
					continue;

				DropIntoHole();
			}
		}

		protected virtual void SetupPushingFunctions()
		{
			// The try curve is the same in both modes; only the full push curve depends on Slide.
			PushingTryFunction = MovementFunctions.PushingTryPushableFunction;

			if (Slide)
				PushingFunction = MovementFunctions.PushingFunction2RightOpened;
			else
				PushingFunction = MovementFunctions.PushingFunction2;
		}

		/// <summary>
		/// Returns false if the field one step along direction holds a wall. It also returns false
		/// if that field holds a non-board blocker that reports it, or a blocking board object in
		/// the nearest field that either does not move the same way or is within the minimum
		/// distance. Otherwise it returns true.
		/// </summary>
		protected virtual bool CanMoveInDirecton(Vector2 direction)
		{
			/*
			 * This interface method is each pushable object's interpretation 
			 * what free movement means. 
			 */
			Int32Vector2 targetPlayerBoardPosition = BW.WorldPositionToBoardPosition((Vector3)(_movingBoardObjectBehavior.Position + direction));

			if (PassageBoardInfo.Current.HasWallAt(targetPlayerBoardPosition))
				return false;

			TriggeredGameObjectsIterator tgos = _probe.TriggeredGameObjects;
			while (tgos.MoveNext())
			{
				ITriggeredGameObject triggeredGameObject = tgos.Current;
				IBoardObject boardObject = triggeredGameObject.AsBoardObject();

				if (boardObject != null)
				{
					IGroupingProperties groupingPropertiesOfTriggered = GroupingPropertiesResolver.Instance.Resolve(triggeredGameObject);

					if (!NeedsBeBlocked(groupingPropertiesOfTriggered))
						continue;

					if (!MovementVerifier.OccupiesNearestField(_movingBoardObjectBehavior.Position, boardObject.Position, direction))
						continue;

					// The triggered gameobject is a board object.
					MovingBoardObjectBehavior otherMovingBoardObjectBehavior = boardObject.Behavior.gameObject.GetComponent<MovingBoardObjectBehavior>();

					// Block if the other object does not move.
					if (otherMovingBoardObjectBehavior == null)
						return false;

					/* 
					 * Block if the other object does not move in our direction, or if it
					 * does but is still too close to us. We cannot move too close to it.
					 */
					if (otherMovingBoardObjectBehavior.MovingDirection != direction ||
						   (otherMovingBoardObjectBehavior.Position - _movingBoardObjectBehavior.Position).sqrMagnitude <= SameDirectionMinAllowedDistanceSqr)
						return false;
				}
				else
				{
					// The triggered gameobject is not a boardobject.
					IAtBoardPositionBlocker boardPositionBlocker = triggeredGameObject.AsAtBoardPositionBlocker();

					// Handle only blocker behaviour.
					if (boardPositionBlocker == null || !boardPositionBlocker.BlocksAt(targetPlayerBoardPosition))
						continue;

					return false;
				}
			}

			return true;
		}

		protected virtual bool CanSlideFurther(out Vector2 needStopAt)
		{
			// needStopAt only matters when false is returned.
			needStopAt = Vector2.zero;

			// The field checked lies one block size ahead along the push direction, which may
			// differ from the current moving direction.
			Int32Vector2 shouldBeFreeFieldBelow = BW.WorldPositionToBoardPosition(transform.position + (Vector3)_pushDirection * BW.BoardObjectWorldSize);

			// A wall ahead stops the block only once the block is less than one block size from
			// that field.
			if (PassageBoardInfo.Current.HasWallAt(shouldBeFreeFieldBelow) &&
			    LessThanOneUnitApart(transform.position, BW.BoardPositionToWorldPosition(shouldBeFreeFieldBelow)))
			{
				needStopAt = BW.SnapWorldPosition(transform.position);
				return false;
			}

			TriggeredGameObjectsIterator tgos = _probe.TriggeredGameObjects;
			while (tgos.MoveNext())
			{
				ITriggeredGameObject triggeredGameObject = tgos.Current;
				IBoardObject boardObject = triggeredGameObject.AsBoardObject();

				if (boardObject != null)
				{
					IGroupingProperties groupingPropertiesOfTriggered = GroupingPropertiesResolver.Instance.Resolve(triggeredGameObject);

					// A blocking object in the nearest field stops the slide unless it moves the
					// same way at least as fast. At equal speed, both keep sliding.
					if (NeedsBeBlocked(groupingPropertiesOfTriggered) &&
					    MovementVerifier.OccupiesNearestField(_movingBoardObjectBehavior.Position, boardObject.Position, _pushDirection))
					{
						// The triggered gameobject is a board object.
						MovingBoardObjectBehavior otherMovingBoardObjectBehavior = boardObject.Behavior.gameObject.GetComponent<MovingBoardObjectBehavior>();

						// Block if the other object does not move in our target direction or is moving slower than us.
						if (otherMovingBoardObjectBehavior == null ||
						    otherMovingBoardObjectBehavior.MovingDirection != _pushDirection ||
						    otherMovingBoardObjectBehavior.Velocity.sqrMagnitude < _movingBoardObjectBehavior.Velocity.sqrMagnitude)
						{
							// The block stops one block size behind the blocker. For example, if
							// this position is x=5 and the block size is 1, pushing right stops
							// the block at x=4.
							Vector2 oppositePosition = BW.SnapWorldPosition(boardObject.Behavior.transform.position);
							bool lessThanOneUnitApart = LessThanOneUnitApart(oppositePosition, transform.position);

							if (lessThanOneUnitApart)
							{
								needStopAt = oppositePosition - (_pushDirection * BW.BoardObjectWorldSize);
								return false;
							}
						}
					}
					else if (NeedsDropIntoHole(groupingPropertiesOfTriggered, triggeredGameObject.GameObject) &&
					         BW.SnapWorldPosition(_movingBoardObjectBehavior.Position) == BW.SnapWorldPosition(boardObject.Position) &&
					         MovementVerifier.ProximityReached(_movingBoardObjectBehavior.Position, boardObject.Position, _movingBoardObjectBehavior.MovingDirection, 0f))
					{
						// A hole counts only when both positions resolve to the same field and the
						// block has reached it along its moving direction. The block then drops
						// and stops.
						DropIntoHole();
						needStopAt = BW.SnapWorldPosition(transform.position);
						return false;
					}
				}
				else
				{
					// The triggered gameobject is not a boardobject.
					IAtBoardPositionBlocker boardPositionBlocker = triggeredGameObject.AsAtBoardPositionBlocker();

					// Handle only blocker behaviour.
					if (boardPositionBlocker == null ||
					    !boardPositionBlocker.BlocksAt(shouldBeFreeFieldBelow) ||
					    !LessThanOneUnitApart(transform.position, BW.BoardPositionToWorldPosition(shouldBeFreeFieldBelow)))
						continue;

					// A non-board blocker stops the block only at the field ahead, and only once
					// the block is within one block size of it.
					needStopAt = BW.SnapWorldPosition(transform.position);
					return false;
				}
			}

			return true;
		}

		private void DropIntoHole()
		{
			IsDroppedIntoHole = true;

			if (_pushableBoardObjectAudioBehavior != null)
				_pushableBoardObjectAudioBehavior.DropIntoHole();
		}

		protected bool LessThanOneUnitApart(Vector2 lhs,
		                                    Vector2 rhs)
		{
			// With a block size of 1, points 0.8 apart pass this test and points 1.0 apart do not.
			return (rhs - lhs).sqrMagnitude < Math1D.Sqr(BW.BoardObjectWorldSize);
		}

		private bool NeedsDropIntoHole(IGroupingProperties groupingProperties,
		                               GameObject triggeredGameObject)
		{
			// True only when a floor hole property reports its hole open for this game object.
			return groupingProperties.Has<FloorHoleGroupingProperty>(dgp => dgp.HoleOpen(triggeredGameObject));
		}

		private bool NeedsBeBlocked(IGroupingProperties groupingProperties)
		{
			// Solid objects block unless they are pushables already in a hole. Active pushable
			// blockers always block.
			return (groupingProperties.Has<SolidGroupingProperty>() &&
			        !groupingProperties.Has<PushableGroupingProperty>(pgp => pgp.InHole)) ||
			       groupingProperties.Has<PushableBlockerGroupingProperty>(pbgp => pbgp.IsActive);
		}
	}
}
