/*
 * Holds the pointer part of a cue as two position getters. SetPointerCue passes them to the
 * pointer's Show each time a cue with an enabled pointer is applied.
 */
using Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue.AnimationCue;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue
{
    public class NonBlockingPointerCueConfiguration
    {
        public bool Enabled { get; set; }
        public Func<Vector2> PointingPositionGetter { get; set; }
        public Func<Vector2> PointedPositionGetter { get; set; }

        public void Enable(Func<Vector2> pointingPositionGetter, Func<Vector2> pointedPositionGetter)
        {
            Enabled = true;
            PointingPositionGetter = pointingPositionGetter;
            PointedPositionGetter = pointedPositionGetter;
        }

        public void Disable()
        {
            // The getters are kept. Only the flag decides whether SetPointerCue shows or hides the
            // pointer.
            Enabled = false;
        }
    }
}
