/*
 * Eases the camera size toward the size the camera data holds when Apply runs, then writes the
 * eased size back. The module starts enabled and can be switched off with Disable.
 */
using Passage.Assets.Scripts.ModularCamera;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Modules
{
    public class CameraSizeFollower : ICameraModule
    {
        private float _lastSize;
        private bool _lastSizeDefined;

        public CameraSizeFollower()
        {
            IsEnabled = true;
        }

        public bool IsEnabled { get; private set; }

        public void Disable()
        {
            IsEnabled = false;
        }

        public void Enable(float initialSize)
        {
            IsEnabled = true;
            _lastSize = initialSize;
        }

        public void Apply(CameraData cameraData)
        {
            if (!IsEnabled)
            {
                return;
            }

            float targetSize = cameraData.Size;
            if (!_lastSizeDefined)
            {
                _lastSize = targetSize;
                _lastSizeDefined = true;
            }

            float distance = targetSize - _lastSize;
            float sizeDelta = distance * Time.deltaTime * 3;

            _lastSize += sizeDelta;

            float distance2 = targetSize - _lastSize;

            // Snaps to the target once a step reaches or crosses it; because Mathf.Sign(0) is 1,
            // an exact match also snaps. For example, a last size of 5, a target of 6 and a 0.02 s
            // frame give a step of 0.06, to 5.06, which is still short, so there is no snap.
            if (Mathf.Sign(sizeDelta) * distance2 <= 0)
            {
                _lastSize = targetSize;
            }

            cameraData.Size = _lastSize;
        }
    }
}
