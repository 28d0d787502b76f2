/*
 * Owns the camera's orthographic size and writes it into the camera data on each Apply. A size
 * change is either immediate, through ChangeSizeBy and ChangeSizeTo, which cancel any scheduled
 * motion, or a scheduled glide. ScheduleSize starts the glide, and FixedUpdate advances it with a
 * constant acceleration up to the halfway point and an equal deceleration after it. Every
 * requested size passes through SetSizeTo, which clamps it between MinSize and MaxSize. SetSizeTo
 * keeps the last applied size when the board's static solid bounding area fails the viewport
 * check.
 */
using Passage.Assets.Scripts.Logging;
using Passage.Assets.Scripts.ModularCamera;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Modules
{
    public class CameraSizer : ICameraModule, IFixedUpdatableCameraModule
    {
        public const float MinSize = 3;
        public const float MaxSize = 12;
        /// <summary>
        /// Accelerations, in size units per second squared, for the first half of a scheduled zoom
        /// out or zoom in; the second half uses their negation.
        /// </summary>
        public const float ScheduledSizeZoomOutAcc = 0.28f;
        public const float ScheduledSizeZoomInAcc = -0.47f;

        private float _defaultCameraSize;

        private float _requestedOrtographicCameraSize;
        /// <summary>
        /// Size that Apply last wrote to the camera data. ChangeSizeBy scales from it, and
        /// ScheduleSize starts from it.
        /// </summary>
        private float _lastSize;

        #region Scheduled Size
        private float _ssAcc;
        private float _ssVel;
        private float _ssFrom;
        private float _ssTo;
        private float _ssMid;
        /// <summary>
        /// +1 or -1 while a schedule runs, and 0 once it stops or is cancelled.
        /// </summary>
        private float _ssChangeDirection;
        private bool _ssUpdatingEnabled;
        #endregion

        public CameraSizer(float defaultCameraSize)
        {
            _defaultCameraSize = defaultCameraSize;
            _requestedOrtographicCameraSize = defaultCameraSize;
            _lastSize = defaultCameraSize;
        }

        public float DefaultCameraSize
        {
            get { return _defaultCameraSize; }
        }

        public bool SchedulingDisabled { get; set; }

        public float LastSize
        {
            get { return _lastSize; }
        }

        /// <summary>
        /// Only the request changes; a running schedule continues from the default size.
        /// </summary>
        public void ResetSize()
        {
            _requestedOrtographicCameraSize = _defaultCameraSize;
        }

        public void ScheduleSize(float targetSize)
        {
            if (SchedulingDisabled) return;

            targetSize = Mathf.Clamp(targetSize, CameraSizer.MinSize, CameraSizer.MaxSize);

            _ssFrom = LastSize;
            _ssTo = targetSize;
            _ssMid = (_ssFrom + _ssTo) / 2;
            _ssVel = 0;
            // Mathf.Sign returns 1 for zero, so a target equal to the last size is treated as a
            // zoom out.
            _ssChangeDirection = Mathf.Sign(_ssTo - _ssFrom);

            if (_ssChangeDirection > Mathf.Epsilon)
                _ssAcc = ScheduledSizeZoomOutAcc;
            else if (_ssChangeDirection < -Mathf.Epsilon)
                _ssAcc = ScheduledSizeZoomInAcc;
            else
                _ssAcc = 0;

            _ssUpdatingEnabled = true;

            LogDispatcher.Log(LogLevel.Info, "Set Zoom Parameters / " + Time.time + " / Direction = " + _ssChangeDirection, LogTag.CameraWork);
        }

        public void ChangeSizeBy(float deltaScale, RectArea cameraViewportMargin)
        {
            ChangeSizeBy(ref deltaScale, cameraViewportMargin);
        }

        public void ChangeSizeBy(ref float deltaScale, RectArea cameraViewportMargin)
        {
            // Example: a last size of 11 and a deltaScale of -0.2 request 13.2, which the clamp
            // cuts to 12. deltaScale is then rewritten to 1 - 12/11, about -0.09, which is the
            // scale actually applied.
            float targetSize = _lastSize * (1 - deltaScale);

            ChangeSizeTo(ref targetSize, cameraViewportMargin);

            deltaScale = 1 - targetSize / _lastSize;
        }

        public void ChangeSizeTo(float size, RectArea cameraViewportMargin)
        {
            ChangeSizeTo(ref size, cameraViewportMargin);
        }

        public void ChangeSizeTo(ref float size, RectArea cameraViewportMargin)
        {
            // Stopping the schedule here keeps UpdateScheduledSize from moving the request away
            // from the size that was set directly.
            _ssVel = 0;
            _ssAcc = 0;
            _ssChangeDirection = 0;
            _ssUpdatingEnabled = false;

            SetSizeTo(ref size, cameraViewportMargin);
        }

        private void SetSizeTo(float size, RectArea cameraViewportMargin)
        {
            SetSizeTo(ref size, cameraViewportMargin);
        }

        private void SetSizeTo(ref float size, RectArea cameraViewportMargin)
        {
            // Without a current board the request is left untouched.
            if (PassageBoardInfo.Current == null)
                return;

            Int32RectArea boundingArea = PassageBoardInfo.Current.GetStaticSolidBoundingArea();

            // When CameraHelper.BoundingBoxInViewport rejects the board's bounding area for this
            // margin, the request falls back to the last applied size and the ref size is left
            // unchanged.
            if (!CameraHelper.BoundingBoxInViewport(cameraViewportMargin, Int32RectArea.ToRectArea(boundingArea)))
            {
                _requestedOrtographicCameraSize = _lastSize;
                return;
            }

            size = Mathf.Clamp(size, MinSize, MaxSize);

            _requestedOrtographicCameraSize = size;
        }

        public void Apply(CameraData cameraData)
        {
            cameraData.Size = _requestedOrtographicCameraSize;
            // LastSize records what this module wrote, not any later change other modules make to
            // cameraData.Size.
            _lastSize = _requestedOrtographicCameraSize;
        }

        public void FixedUpdate()
        {
            UpdateScheduledSize(Time.fixedDeltaTime);
        }

        private void UpdateScheduledSize(float deltaTime)
        {
            if (!_ssUpdatingEnabled) return;

            float target = _requestedOrtographicCameraSize;

            // Velocity integrates the acceleration and the size integrates the velocity, both once
            // per fixed step.
            _ssVel += _ssAcc * deltaTime;
            target += _ssVel * deltaTime;

            // The size actually requested after the clamp and viewport check becomes the target.
            SetSizeTo(target, BoardExecutorBehavior.CameraViewportMargin);
            target = _requestedOrtographicCameraSize;

            if (_ssChangeDirection > Mathf.Epsilon)
            {
                // Example: scheduling from 5 to 9 puts the midpoint at 7. The size accelerates at
                // 0.28 until it passes 7, then decelerates at 0.28, and the glide stops once the
                // velocity turns negative. Because both halves use the same acceleration, that
                // happens around 9, unless the clamp or the viewport check holds the size back.
                if (target > _ssMid)
                    _ssAcc = -ScheduledSizeZoomOutAcc;

                if (_ssVel < 0)
                {
                    _ssVel = 0;
                    _ssAcc = 0;
                    _ssChangeDirection = 0;
                    _ssUpdatingEnabled = false;
                    LogDispatcher.Log(LogLevel.Info, "Stop zooming out / " + Time.time + " /", LogTag.CameraWork);
                }
            }

            if (_ssChangeDirection < -Mathf.Epsilon)
            {
                // Zooming in mirrors this: the size accelerates at -0.47 until it drops below the
                // midpoint, then at +0.47 until the velocity turns positive.
                if (target < _ssMid)
                    _ssAcc = -ScheduledSizeZoomInAcc;

                if (_ssVel > 0)
                {
                    _ssVel = 0;
                    _ssAcc = 0;
                    _ssChangeDirection = 0;
                    _ssUpdatingEnabled = false;
                    LogDispatcher.Log(LogLevel.Info, "Stop zooming in / " + Time.time + " /", LogTag.CameraWork);
                }
            }

            _requestedOrtographicCameraSize = target;
        }
    }
}
