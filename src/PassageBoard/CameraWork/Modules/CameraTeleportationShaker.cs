/*
 * Adds a short, decaying size wobble after EnterTeleportation. Each Apply counts a 0.66-second
 * timer down by the frame time and adds a size offset for the current progress.
 */
using Passage.Assets.Scripts.ModularCamera;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Modules
{
    public class CameraTeleportationShaker : ICameraModule
    {
        #region Intenals
        const float ShakeTime = 0.66f; //s
        private float _sizeOffset;

        private float _timer;
        #endregion

        public CameraTeleportationShaker()
        {
        }

        public void EnterTeleportation()
        {
            _timer = ShakeTime;
        }

        #region ICameraModule
        public void Apply(CameraData cameraData)
        {
            if (_timer > 0)
            {
                _timer -= Time.deltaTime;

                // The final frame can take the timer below zero, which gives a progress slightly
                // above 1.
                float progress = 1 - _timer / ShakeTime;
                ApplyType1(cameraData, progress);
            }
        }
        #endregion

        #region Underlings
        private void ApplyType1(CameraData cameraData, float progress)
        {
            float ratio = 1 - progress;

            ratio = (ratio + 1) / 2;

            // Produces two and a half sine cycles whose amplitude falls from 0.3 to 0.15. At
            // progress 0.1 the ratio is 0.95 and sin(π/2) is 1, which adds 0.285.
            _sizeOffset = 0.3f * ratio * Mathf.Sin(progress * 5.0f * Mathf.PI);
            cameraData.Size += _sizeOffset;
        }

        private void ApplyType2(CameraData cameraData, float progress)
        {
            // The scale factor falls from 1 at progress 0 to 0 at progress 0.5 and rises back to 1
            // at progress 1.
            float ratio = Mathf.Abs(0.5f - progress) * 2.0f;

            cameraData.Size *= ratio;
        }
        #endregion
    }
}
