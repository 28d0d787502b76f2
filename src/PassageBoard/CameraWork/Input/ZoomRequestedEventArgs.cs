using System;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Input
{
    /// <summary>
    /// A zoom step: DeltaScale 0.1 asks for a 10% smaller camera size, around the pivot given as
    /// an offset from the camera centre in world units. End carries no zoom.
    /// </summary>
    public class ZoomRequestedEventArgs : EventArgs
    {
        public CameraInputRequestState State { get; set; }

        public float DeltaScale { get; set; }

        public Vector2 PivotWorldPositionOffset { get; set; }
    }
}
