/*
 * Facing direction that may be undefined. It can be read as a vector, integer vector or direction
 * index, and changed by rotation steps or set directly. It has a Changed event.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
    public interface IFacingDirection : ICloneable
    {
        event EventHandler<EventArgs<IFacingDirection>> Changed;

        bool IsDefined { get; }

        Vector2 Value { get; }

        Int32Vector2 GetValueAsInt32Vector2();

        int GetValueAsDirectionIndex();

        void ChangeBy(int rotationStepCount);

        void ChangeTo(Vector2 facingDirection);
    }
}
