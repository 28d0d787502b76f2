using System;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Input
{
    /// <summary>
    /// A camera pan step in world units. End carries no movement.
    /// </summary>
    public class MoveRequestedEventArgs : EventArgs
    {
        public CameraInputRequestState State { get; set; }

        public Vector2 DeltaPosition { get; set; }
    }
}
