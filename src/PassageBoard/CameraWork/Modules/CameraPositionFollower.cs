/*
 * Smooths camera movement: Apply eases a remembered position toward whatever position the camera
 * data holds when it runs, then writes the eased position back. The module stays disabled until
 * Enable supplies a starting position.
 */
using Passage.Assets.Scripts.ModularCamera;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Modules
{
    public class CameraPositionFollower : ICameraModule
    {
        private Vector2 _lastPosition;
        private bool _lastPositionDefined;
        private Vector2 _velocity;

        public CameraPositionFollower()
        {
        }

        public bool IsEnabled { get; private set; }

        public void Disable()
        {
            IsEnabled = false;
        }

        public void Enable(Vector2 initialPosition)
        {
            IsEnabled = true;

            _lastPosition = initialPosition;
            _lastPositionDefined = true;
            _velocity = Vector2.zero;
        }

        public void Apply(CameraData cameraData)
        {
            if (!IsEnabled)
            {
                return;
            }

            Vector2 targetPosition = cameraData.Position;
            if (!_lastPositionDefined)
            {
                _lastPosition = targetPosition;
                _lastPositionDefined = true;
            }

            Vector2 distance = targetPosition - _lastPosition;

            // Each frame covers twice the remaining distance times Time.deltaTime. With a last
            // position of 0, a target of 10 and a 0.02 s frame, the position moves by 0.4 to 0.4.
            _velocity = distance * 2;
            Vector2 positionDelta = _velocity * Time.deltaTime;

            _lastPosition += positionDelta;
            cameraData.Position = _lastPosition;
        }
    }
}
