/*
 * Places a UI element at a fixed viewport point of the main camera and keeps it there. The
 * position is converted to world space for camera-space canvases and to screen pixels for overlay
 * canvases. Axes marked as excluded keep their current value. SetPosition runs on enable and again
 * at Start, once the root canvas render mode has been read.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.UI
{
    public class UiImagePositioningBehavior : MonoBehaviour
    {
        public bool ExcludeAxisX;
        public bool ExcludeAxisY;
        /// <summary>
        /// Fraction of the viewport: (0.05, 0) on a 1920×1080 overlay canvas becomes pixel (96, 0).
        /// </summary>
        public Vector2 ViewportPostion = new Vector2(0.05f, 0);

        private RectTransform _rectTransform;
        /// <summary>
        /// Unset until Start, so an OnEnable call before it uses the enum's default value,
        /// ScreenSpaceOverlay.
        /// </summary>
        private RenderMode _canvasRenderMode;

        void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
        }

        void OnEnable()
        {
            SetPosition();
        }

        void Start()
        {
            _canvasRenderMode = RootCanvasBehavior.Current.Canvas.renderMode;
            SetPosition();
        }

        public void SetPosition()
        {
            Vector2 viewportPostion;

            switch (_canvasRenderMode)
            {
                case RenderMode.ScreenSpaceCamera:
                    viewportPostion = Camera.main.ViewportToWorldPoint(ViewportPostion);
                    break;
                case RenderMode.ScreenSpaceOverlay:
                    viewportPostion = Camera.main.ViewportToScreenPoint(ViewportPostion);
                    break;
                default:
                    // Other render modes, such as world-space canvases, are rejected with an
                    // exception.
                    throw new NotImplementedException("Cannot use " + typeof (UiImagePositioningBehavior).Name + " for canvas render mode = " +
                                                      _canvasRenderMode);
            }

            _rectTransform.position = new Vector3(
                ExcludeAxisX ? _rectTransform.position.x : viewportPostion.x,
                ExcludeAxisY ? _rectTransform.position.y : viewportPostion.y,
                _rectTransform.position.z);

            // Local z is forced to 0 after the world position is set, so the element stays on its
            // canvas plane.
            _rectTransform.localPosition = new Vector3(_rectTransform.localPosition.x, _rectTransform.localPosition.y, 0);
        }
    }
}
