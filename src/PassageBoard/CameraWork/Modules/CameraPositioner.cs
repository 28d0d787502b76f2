/*
 * Holds the camera's desired position and writes it into the camera data on each Apply,
 * overwriting any earlier value. SetPosition clamps an absolute position into the area given by
 * the clamp area provider, while AddOffset keeps relative moves inside that area axis by axis.
 * With no provider, both accept values unchanged.
 */
using Passage.Assets.Scripts.ModularCamera;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Modules
{
    public class CameraPositioner : ICameraModule
    {
        private ICameraClampAreaProvider _clampAreaProvider;
        private Vector2 _lastPosition;

        public CameraPositioner()
        {
        }

        public Vector2 LastPosition
        {
            get { return _lastPosition; }
        }

        public void SetClampAreaProvider(ICameraClampAreaProvider clampAreaProvider)
        {
            _clampAreaProvider = clampAreaProvider;
        }

        public void SetPosition(Vector2 position)
        {
            position = ClampPosition(position);

            _lastPosition = position;
        }

        public void AddOffset(Vector2 offset)
        {
            offset = ClampOffset(offset);

            _lastPosition += offset;
        }

        public void Apply(CameraData cameraData)
        {
            cameraData.Position = _lastPosition;
        }

        private Vector2 ClampPosition(Vector2 position)
        {
            if (_clampAreaProvider != null)
            {
                RectArea clampArea = _clampAreaProvider.ClampArea;
                float clampedX = Mathf.Clamp(position.x, clampArea.XMin, clampArea.XMax);
                float clampedY = Mathf.Clamp(position.y, clampArea.YMin, clampArea.YMax);

                return new Vector2(clampedX, clampedY);
            }

            return position;
        }

        /// <summary>
        /// Instead of clamping, an axis whose move would end outside the area is dropped entirely.
        /// For example, with XMax at 10, a last x of 9 and an offset x of 2, the result 11 is out
        /// of range, so x stays at 9 while y can still move.
        /// </summary>
        private Vector2 ClampOffset(Vector2 offset)
        {
            if (_clampAreaProvider != null)
            {
                RectArea clampArea = _clampAreaProvider.ClampArea;
                Vector2 position = _lastPosition + offset;

                if (position.x < clampArea.XMin || position.x > clampArea.XMax)
                {
                    offset.x = 0;
                }

                if (position.y < clampArea.YMin || position.y > clampArea.YMax)
                {
                    offset.y = 0;
                }
            }

            return offset;
        }
    }
}
