/*
 * Holds per-frame camera state that the camera modules fill in; Size starts at 1 when no module
 * sets it.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.ModularCamera
{
    public class CameraData
    {
        public CameraData()
        {
            Size = 1;
        }

        public Vector2 Position { get; set; }
        public float Rotation { get; set; }
        public float Size { get; set; }
    }
}
