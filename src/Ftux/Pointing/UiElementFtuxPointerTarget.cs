/*
 * Keeps a UI element's transform as a pointer target and converts offsets and bounding-box sizes
 * given in canvas reference units into world units. It can also lift a set of canvases above an
 * overlay for a while. SetUiElement reads the main camera once to get a scale ratio, so later
 * camera changes do not affect the stored offsets. SetOverOverlayCanvases and
 * SetOverOverlayCanvasesUnderPopup first restore any canvases already registered, then take a
 * sorting layer and base order from the active scene and snapshot each canvas's current sorting.
 * PrepareBeforeShow applies the raised sorting and CleanupBeforeHide writes the snapshot back, so
 * one of the Set calls must come first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using static Passage.Assets.Scripts.ScenesUiSortings;

namespace Passage.Assets.Scripts.Ftux.Pointing
{
    public class UiElementFtuxPointerTarget : IFtuxPointerTarget
    {
        private Transform _uiElementTransform;
        /// <summary>
        /// Offset, bounding-box size and bounding-box offset are stored already scaled into world
        /// units by SetUiElement.
        /// </summary>
        private Vector2 _offset;
        private Vector2 _bbSize;
        private Vector2 _bbOffset;

        private string _overOverlaySortingLayerName;
        private int _overOverlaySortingOrder;

        /// <summary>
        /// Parallel arrays: slot i of the settings array holds canvas i's sorting as captured when
        /// the canvases were registered.
        /// </summary>
        private Canvas[] _canvasesOverOverlay;
        private CanvasOverOverlayOriginalSettings[] _canvasesOverOverlayOriginalSettings;

        /// <summary>
        /// With these defaults the reference canvas spans 2048 / 100 = 20.48 world units across.
        /// </summary>
        private const float DefaultCanvasReferenceWidth = 2048;
        private const float DefaultCanvasPixelsPerUnit = 100;

        private float _canvasReferenceWidth;
        private float _canvasPixelsPerUnit;

        private float _uiSizeOffsetToWorldSizeOffsetRatio;

        public Vector2 Position { get { return (Vector2)_uiElementTransform.position + _offset; } }
        /// <summary>
        /// The box is centred on the transform plus _bbOffset, not on Position, because subtracting
        /// _offset undoes the pointer offset; e.g. transform at (5,5), size (2,1), zero box offset
        /// gives a rect from (4,4.5) of size (2,1).
        /// </summary>
        public Rect BoundingBox { get { return new Rect { position = Position - _offset + _bbOffset - _bbSize / 2f, size = _bbSize }; } }

        public UiElementFtuxPointerTarget()
        {
            _canvasReferenceWidth = DefaultCanvasReferenceWidth;
            _canvasPixelsPerUnit = DefaultCanvasPixelsPerUnit;
        }

        /// <summary>
        /// Overload that leaves the bounding box centred on the element.
        /// </summary>
        public void SetUiElement(Transform transform, Vector2 offset, Vector2 boundingBoxSize)
        {
            SetUiElement(transform, offset, boundingBoxSize, Vector2.zero);
        }

        public void SetUiElement(Transform transform, Vector2 offset, Vector2 boundingBoxSize, Vector2 boundingBoxOffset)
        {
            // Visible world width divided by canvas width in world units; e.g. orthographicSize 5
            // and aspect 1.6 give 16 / 20.48 = 0.78125, so an offset of 1 becomes 0.78125.
            // Camera.main must exist when this runs.
            _uiSizeOffsetToWorldSizeOffsetRatio = 2 * Camera.main.orthographicSize * Camera.main.aspect / (_canvasReferenceWidth / _canvasPixelsPerUnit);

            _uiElementTransform = transform;
            _offset = offset * _uiSizeOffsetToWorldSizeOffsetRatio;
            _bbSize = boundingBoxSize * _uiSizeOffsetToWorldSizeOffsetRatio;
            _bbOffset = boundingBoxOffset * _uiSizeOffsetToWorldSizeOffsetRatio;
        }

        /// <param name="canvasesOverOverlay">should be sorted from the lowest to the highest</param>
        public void SetOverOverlayCanvasesUnderPopup(params Canvas[] canvasesOverOverlay)
        {
            SetOverOverlayCanvasesInternal(true, canvasesOverOverlay);
        }

        /// <param name="canvasesOverOverlay">should be sorted from the lowest to the highest</param>
        public void SetOverOverlayCanvases(params Canvas[] canvasesOverOverlay)
        {
            SetOverOverlayCanvasesInternal(false, canvasesOverOverlay);
        }

        private void SetOverOverlayCanvasesInternal(bool underPopup, Canvas[] canvasesOverOverlay)
        {
            // Restores the canvases from any earlier registration before their array and snapshot
            // are replaced; otherwise they would keep the raised sorting with nothing left to
            // restore it.
            CleanupBeforeHide();

            var sceneName = SceneManager.GetActiveScene().name;
            // The active scene picks the layer and base order; in the executor and editor scenes,
            // underPopup chooses 45 instead of 550 or 150.
            switch (sceneName)
            {
                case nameof(LevelBoardScene):

                    _overOverlaySortingLayerName = "UI";
                    _overOverlaySortingOrder = 1150;
                    break;

                case nameof(PassageBoardExecutorScene):

                    _overOverlaySortingLayerName = "UI";
                    _overOverlaySortingOrder = underPopup
                        ? 45
                        : 550;
                    break;

                case nameof(PassageBoardEditorScene):

                    _overOverlaySortingLayerName = "UI";
                    _overOverlaySortingOrder = underPopup
                        ? 45
                        : 150;
                    break;

                case nameof(CastleScene):

                    _overOverlaySortingLayerName = "Default";
                    _overOverlaySortingOrder = 250;
                    break;

                default:

                    // Unknown scenes throw before the fields are replaced, so the earlier canvases
                    // stay registered, already restored by the cleanup above.
                    throw new System.NotImplementedException("Cannot detect sorting information for scene " + sceneName);
            }

            _canvasesOverOverlay = canvasesOverOverlay;
            // An empty params call gives zero-length arrays, so both PrepareBeforeShow and
            // CleanupBeforeHide then do nothing.
            _canvasesOverOverlayOriginalSettings = new CanvasOverOverlayOriginalSettings[canvasesOverOverlay.Length];

            for (var i = 0; i < canvasesOverOverlay.Length; i++)
            {
                var canvas = _canvasesOverOverlay[i];

                _canvasesOverOverlayOriginalSettings[i] = new CanvasOverOverlayOriginalSettings
                {
                    OverrideSorting = canvas.overrideSorting,
                    SortingLayerName = canvas.sortingLayerName,
                    SortingOrder = canvas.sortingOrder
                };
            }
        }

        /// <summary>
        /// Lifts every registered canvas onto the shared sorting layer, starting at the shared
        /// order and rising by one per canvas, so their stacking follows the array order.
        /// </summary>
        public void PrepareBeforeShow()
        {
            // The array is null until a Set call has run; e.g. base order 550 with three canvases
            // gives orders 550, 551 and 552.
            if (_canvasesOverOverlay != null && _canvasesOverOverlay.Length > 0)
            {
                for (var j = 0; j < _canvasesOverOverlay.Length; j++)
                {
                    var canvas = _canvasesOverOverlay[j];

                    canvas.overrideSorting = true;
                    canvas.sortingLayerName = _overOverlaySortingLayerName;
                    canvas.sortingOrder = _overOverlaySortingOrder + j;
                }
            }
        }

        /// <summary>
        /// Writes back the settings captured at registration; calling it again just writes the same
        /// values.
        /// </summary>
        public void CleanupBeforeHide()
        {
            if (_canvasesOverOverlay != null && _canvasesOverOverlay.Length > 0)
            {
                for (var j = 0; j < _canvasesOverOverlay.Length; j++)
                {
                    var canvas = _canvasesOverOverlay[j];
                    var originalSettings = _canvasesOverOverlayOriginalSettings[j];

                    canvas.overrideSorting = originalSettings.OverrideSorting;
                    canvas.sortingLayerName = originalSettings.SortingLayerName;
                    canvas.sortingOrder = originalSettings.SortingOrder;
                }
            }
        }

        /// <summary>
        /// Snapshot of a canvas's sorting settings before they are raised.
        /// </summary>
        private class CanvasOverOverlayOriginalSettings
        {
            public bool OverrideSorting { get; set; }
            public string SortingLayerName { get; set; }
            public int SortingOrder { get; set; }
        }
    }
}
