/*
 * Dims the screen except for a rectangular hole by anchoring five UI pieces in viewport space: a
 * centre piece over the hole and four strips around it. During play, Update watches the main
 * camera's orthographic size and position and the world rect from the getter passed to Show; when
 * any of these changes, it converts the rect to viewport units and re-anchors the pieces. In edit
 * mode it lays them out from DefaultCenterRect every frame instead. The first Show fades every
 * image from alpha 0 up to OverlayAlpha; later calls keep the current alpha, because
 * _showUpOverlay stays set. Clicks arrive through UE_OnClick and invoke the action last given to
 * Show.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Ftux.Pointing
{
    /// <summary>
    /// Runs Update in the editor, so the layout can be previewed from DefaultCenterRect without
    /// entering play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class FtuxPointerOverlayBehavior : MonoBehaviour
    {
        /// <summary>
        /// The fade waits 0.1 s, then ramps alpha linearly over 0.85 s, finishing 0.95 s after
        /// Show.
        /// </summary>
        private const float ShowUpDelay = 0.1f;
        private const float ShowUpTime = 0.85f;
        private const float OverlayAlpha = 0.62f;

        public Canvas Canvas;

        public GameObject OverlayCenter;
        public GameObject OverlayLeft;
        public GameObject OverlayRight;
        public GameObject OverlayTop;
        public GameObject OverlayBottom;

        /// <summary>
        /// Given in viewport units (0..1) and used only outside play mode.
        /// </summary>
        public Rect DefaultCenterRect;

        private Func<Rect> _centerRectInWorldSpaceGetter;
        /// <summary>
        /// The last world rect seen, kept so that a change in position or size can be detected. It
        /// stays null until the getter first returns a value.
        /// </summary>
        private Rect? _centerRectInWorldSpace;
        private Rect? _centerRectInViewportSpace;

        private RectTransform _overlayCenterRt;
        private RectTransform _overlayLeftRt;
        private RectTransform _overlayRightRt;
        private RectTransform _overlayTopRt;
        private RectTransform _overlayBottomRt;

        private Image[] _overlayImages;

        private Action _onClick;

        private bool _showUpOverlay;
        private float _showUpOverlayTimestamp;
        private bool _showingUpOverlay;

        private Camera _camera;
        private Transform _cameraTransform;
        /// <summary>
        /// These start at default values, so the first play-mode Update usually counts the camera
        /// as changed.
        /// </summary>
        private float _lastCamereSize;
        private Vector3 _lastCameraPosition;

        private void OnEnable()
        {
            _camera = Camera.main;
            _cameraTransform = _camera.transform;

            GetOverlayComponents();
        }

        private void Update()
        {
            if (!Application.isPlaying)
            {
                SetupUsingViewportSpace(DefaultCenterRect);

                RefreshUsingViewportSpace();
            }
            else
            {
                var cameraChanged = false;

                // Approximately keeps tiny float noise in the camera size from re-anchoring the
                // pieces every frame.
                if (!Mathf.Approximately(_lastCamereSize, _camera.orthographicSize))
                {
                    _lastCamereSize = _camera.orthographicSize;
                    cameraChanged = true;
                }

                if (_lastCameraPosition != _cameraTransform.position)
                {
                    _lastCameraPosition = _cameraTransform.position;
                    cameraChanged = true;
                }

                // Before Show the getter is null, so no rect is stored. RefreshUsingWorldSpace
                // then returns early even if the camera moved.
                var newCenterRect = _centerRectInWorldSpaceGetter?.Invoke();
                if (newCenterRect != null)
                {
                    if (_centerRectInWorldSpace == null
                        || _centerRectInWorldSpace.Value.position != newCenterRect.Value.position
                        || _centerRectInWorldSpace.Value.size != newCenterRect.Value.size)
                    {
                        _centerRectInWorldSpace = newCenterRect;
                        cameraChanged = true;
                    }
                }

                // Re-anchoring happens only on frames where the camera or the rect actually
                // changed.
                if (cameraChanged)
                {
                    RefreshUsingWorldSpace();
                }
            }
        }

        /// <summary>
        /// Worked example: 0.525 s after Show, 0.525 - 0.1 = 0.425 and 0.62 * 0.425 / 0.85 = 0.31.
        /// During the first 0.1 s alpha stays at the 0 set by Show. Past 0.95 s the exact final
        /// alpha is set and the fade ends.
        /// </summary>
        private void LateUpdate()
        {
            if (_showingUpOverlay)
            {
                var timediff = Time.time - _showUpOverlayTimestamp;
                if (timediff <= ShowUpDelay + ShowUpTime)
                {
                    if (timediff >= ShowUpDelay)
                    {
                        timediff -= ShowUpDelay;
                        var a = OverlayAlpha * timediff / ShowUpTime;
                        SetAlpha(a);
                    }
                }
                else
                {
                    _showingUpOverlay = false;
                    SetAlpha(OverlayAlpha);
                }
            }
        }

        private void SetupUsingViewportSpace(Rect centerRect)
        {
            _centerRectInViewportSpace = centerRect;
        }

        public void ChangeSorting(string sortingLayerName, int sortingOrder)
        {
            Canvas.sortingLayerName = sortingLayerName;
            Canvas.sortingOrder = sortingOrder;
        }

        public void Show(Func<Rect> centerRectGetter)
        {
            Show(centerRectGetter, null);
        }

        public void Show(Func<Rect> centerRectGetter, Action onClick)
        {
            _onClick = onClick;
            // Hide only deactivates the canvas, so the stored getter and click action survive
            // until the next Show.
            Canvas.gameObject.SetActive(true);

            // Only the first Show of this component's lifetime resets alpha to 0 and starts the
            // fade.
            if (!_showUpOverlay)
            {
                SetAlpha(0f);
                _showUpOverlay = true;
                _showUpOverlayTimestamp = Time.time;
                _showingUpOverlay = true;
            }

            _centerRectInWorldSpaceGetter = centerRectGetter;
        }

        public void Hide()
        {
            Canvas.gameObject.SetActive(false);
        }

        public void UE_OnClick()
        {
            _onClick?.Invoke();
        }

        private void GetOverlayComponents()
        {
            _overlayCenterRt = OverlayCenter.GetComponent<RectTransform>();
            _overlayLeftRt = OverlayLeft.GetComponent<RectTransform>();
            _overlayRightRt = OverlayRight.GetComponent<RectTransform>();
            _overlayTopRt = OverlayTop.GetComponent<RectTransform>();
            _overlayBottomRt = OverlayBottom.GetComponent<RectTransform>();
            // Collects every active Image under the Canvas, not only the five pieces, and SetAlpha
            // fades all of them. Images inactive during OnEnable are left out.
            _overlayImages = Canvas.GetComponentsInChildren<Image>();
        }

        private void SetAlpha(float alpha)
        {
            // Only alpha changes. Each image keeps its own RGB.
            for (var i = 0; i < _overlayImages.Length; i++)
            {
                var img = _overlayImages[i];
                var color = img.color;
                color.a = alpha;
                img.color = color;
            }
        }

        private void RefreshUsingWorldSpace()
        {
            if (_centerRectInWorldSpace == null)
            {
                return;
            }

            var worldBounds = _centerRectInWorldSpace.Value;
            // Viewport points run from 0 to 1 across the visible area. Parts of the rect off
            // screen map outside that range.
            var viewportPosMin = Camera.main.WorldToViewportPoint(worldBounds.min);
            var viewportPosMax = Camera.main.WorldToViewportPoint(worldBounds.max);

            var viewportBounds = new Rect();
            viewportBounds.min = RoundViewportPosition(viewportPosMin);
            viewportBounds.max = RoundViewportPosition(viewportPosMax);

            SetupUsingViewportSpace(viewportBounds);

            RefreshUsingViewportSpace();
        }

        private void RefreshUsingViewportSpace()
        {
            if (_centerRectInViewportSpace == null)
            {
                return;
            }

            var viewportBounds = _centerRectInViewportSpace.Value;

            // The left and right strips span the full height beside the hole; the top and bottom
            // strips span only the hole's width, so the five pieces tile the screen without
            // overlap. For example, a hole (0.4,0.3)-(0.6,0.5) gives left 0..0.4, right 0.6..1,
            // top 0.4..0.6 by 0.5..1, and bottom 0.4..0.6 by 0..0.3. Zero offsets make each rect
            // exactly its anchor area.
            _overlayCenterRt.anchorMin = new Vector2(viewportBounds.xMin, viewportBounds.yMin);
            _overlayCenterRt.anchorMax = new Vector2(viewportBounds.xMax, viewportBounds.yMax);
            _overlayCenterRt.offsetMin = Vector2.zero;
            _overlayCenterRt.offsetMax = Vector2.zero;

            _overlayLeftRt.anchorMin = new Vector2(0, 0);
            _overlayLeftRt.anchorMax = new Vector2(viewportBounds.xMin, 1);
            _overlayLeftRt.offsetMin = Vector2.zero;
            _overlayLeftRt.offsetMax = Vector2.zero;

            _overlayRightRt.anchorMin = new Vector2(viewportBounds.xMax, 0);
            _overlayRightRt.anchorMax = new Vector2(1, 1);
            _overlayRightRt.offsetMin = Vector2.zero;
            _overlayRightRt.offsetMax = Vector2.zero;

            _overlayTopRt.anchorMin = new Vector2(viewportBounds.xMin, viewportBounds.yMax);
            _overlayTopRt.anchorMax = new Vector2(viewportBounds.xMax, 1);
            _overlayTopRt.offsetMin = Vector2.zero;
            _overlayTopRt.offsetMax = Vector2.zero;

            _overlayBottomRt.anchorMin = new Vector2(viewportBounds.xMin, 0);
            _overlayBottomRt.anchorMax = new Vector2(viewportBounds.xMax, viewportBounds.yMin);
            _overlayBottomRt.offsetMin = Vector2.zero;
            _overlayBottomRt.offsetMax = Vector2.zero;
        }

        private Vector2 RoundViewportPosition(Vector2 viewportPosition)
        {
            // Why round?
            // 1) Round really fixes overlay problems with automatic anchoring of overlay center to player position on MapScene
            // 2) After round, anchors by design cover full screen even if there may be small decimals in position - when close
            //    like 0.2342 for example, there may be hair-scratch-like space between screen edges and sliced overlay edges

            viewportPosition *= 10000f;
            // Keeps four decimals, e.g. 0.23427 becomes 2342.7, rounds to 2343, and ends as
            // 0.2343.
            viewportPosition = new Vector2(Mathf.Round(viewportPosition.x), Mathf.Round(viewportPosition.y));
            viewportPosition /= 10000f;

            return viewportPosition;
        }
    }
}
