/*
 * Drives one timed move along a curve function. Begin stores the start point, takes MoveTo from
 * the curve's value at 1 times MoveScale, and zeroes the clock. Each fixed step, Update samples
 * the curve and fires the callbacks. Break sets MoveTo to the current position and marks the time
 * as reached.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
	public class PlayerMovement
	{
		public Vector2 MoveFrom
		{
			get;
			set;
		}

		public Vector2 MoveTo
		{
			get;
			set;
		}

		public float TargetMoveTime
		{
			get;
			set;
		}

		public Vector2 CurrMovePosition
		{
			get;
			set;
		}

		public float CurrMoveTime
		{
			get;
			set;
		}

		public Func<float, float> MoveFunction
		{
			get;
			set;
		}

		public Vector2 MoveScale
		{
			get;
			private set;
		}

		public void Begin(Vector2 from, float time, Func<float, float> moveFunction,
		                  Vector2 moveScale)
		{
			MoveFrom = from;
			MoveTo = BW.SnapWorldPosition(MoveFrom + moveFunction(1f) * moveScale);
			TargetMoveTime = time;
			CurrMovePosition = MoveFrom;
			CurrMoveTime = 0f;
			MoveFunction = moveFunction;
			MoveScale = moveScale;
		}

		public void Update(Action<PlayerMovement> onMovementProgress, Action<PlayerMovement> onMovementCompleted)
		{
			// The curve is sampled before the clock advances. With TargetMoveTime 0.5 and a 0.02
			// fixed step, the third call uses curve(0.04). Once the clock reaches the target,
			// completion fires on every further call.
			float curveTime = CurrMoveTime / TargetMoveTime;
			CurrMovePosition = MoveFrom + MoveFunction(curveTime) * MoveScale;
			CurrMoveTime += Time.fixedDeltaTime;

			if (onMovementProgress != null)
				onMovementProgress(this);

			if (CurrMoveTime >= TargetMoveTime && onMovementCompleted != null)
				onMovementCompleted(this);
		}

		public void Break()
		{
			MoveTo = CurrMovePosition;
			CurrMoveTime = TargetMoveTime;
			MoveFunction = x => 0f;
		}
	}
}
