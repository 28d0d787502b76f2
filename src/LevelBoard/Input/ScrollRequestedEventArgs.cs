using System;
using UnityEngine;

namespace Passage.Assets.Scripts.LevelBoard.Input
{
    /// <summary>
    /// The player dragged the map by ScreenDelta pixels since the last request.
    /// </summary>
    public class ScrollRequestedEventArgs : EventArgs
    {
        public ScrollRequestedEventArgs(Vector2 screenDelta)
        {
            ScreenDelta = screenDelta;
        }

        public Vector2 ScreenDelta { get; private set; }
    }
}
