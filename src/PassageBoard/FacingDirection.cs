/*
 * Holds a facing vector and raises Changed through EventRaiser whenever ChangeTo sets a different
 * value. ChangeBy rotates by rounding the current value to the nearest of the eight direction
 * indices, adding the step count and setting the vector at the new index. The zero vector means no
 * facing, which IsDefined reports.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// The way a board object faces. Direction indices follow Int32Vector2.Directions: eight
    /// 45-degree steps counterclockwise from right, the base directions at the even indices.
    /// </summary>
    public class FacingDirection : IFacingDirection
    {
        public static readonly Vector2[] BaseDirections = { Vector2.right, Vector2.up, Vector2.left, Vector2.down };

        public event EventHandler<EventArgs<IFacingDirection>> Changed;

        public FacingDirection()
        {
        }

        public FacingDirection(Vector2 value)
        {
            Value = value;
        }

        public bool IsDefined
        {
            get { return Value != Vector2.zero; }
        }

        public Vector2 Value { get; private set; }

        public Int32Vector2 GetValueAsInt32Vector2()
        {
            return Int32Vector2.FromVector2(Value);
        }

        /// <summary>
        /// The index of the nearest of the eight directions.
        /// </summary>
        public int GetValueAsDirectionIndex()
        {
            float angle = Mathf.Atan2(Value.y, Value.x) * Mathf.Rad2Deg;
            // Example: (1, 1) gives 45 degrees and index 1; (0, -1) gives -90 degrees and index
            // -2. The zero vector gives angle 0, so index 0.
            int index = Mathf.RoundToInt(angle / 45f);
            // Adding 8 before the second modulo moves C#'s negative remainders into 0..7: -2 % 8
            // is -2, then (-2 + 8) % 8 is 6.
            return (index % 8 + 8) % 8;
        }

        public void ChangeBy(int rotationStepCount)
        {
            // The sum is not wrapped here and may be negative or above 7. Example: facing up
            // (index 2) with Rotation.Left (2) asks for index 4, which is left.
            ChangeTo(Int32Vector2.ToVector2(Int32Vector2.DirectionAt(GetValueAsDirectionIndex() + rotationStepCount)));
        }

        public void ChangeTo(Vector2 facingDirection)
        {
            // An equal value raises no event, so setting the same facing again never notifies
            // listeners.
            if (Value == facingDirection)
            {
                return;
            }

            Value = facingDirection;
            EventRaiser.Instance.RaiseEvent(Changed, () => new EventArgs<IFacingDirection>(this));
        }

        public object Clone()
        {
            return new FacingDirection(Value);
        }

        public static ArgumentException InvalidFacingDirectionArgumentException(Vector2 facingDirection)
        {
            return new ArgumentException("Invalid facing direction: " + facingDirection, "facingDirection");
        }
    }
}
