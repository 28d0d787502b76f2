/*
 * Keeps a pointer object aimed from one position toward another and placed a set distance back
 * from the position it points at, with an optional effect object following it. Awake caches the
 * pointer's transform and canvas, creates the effect from the prefab or from an empty placeholder
 * (both start hidden), and picks a depth just in front of the main camera. Show stores two
 * position getters, the distance and the scales, and activates both objects. While the pointer is
 * active, LateUpdate re-reads the getters every frame, until Hide deactivates them. ChangeSorting
 * sets the sorting layer and order on the pointer canvas, and only the layer on the effect
 * renderer if there is one.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux
{
    public class FtuxPointerBehavior : MonoBehaviour
    {
        public GameObject Pointer;
        public GameObject PointerFxPrefab;

        /// <summary>
        /// Both getters are invoked unconditionally in UpdatePointer whenever Pointer is active, so
        /// Show must run before Pointer is activated.
        /// </summary>
        private Func<Vector2> _pointingPositionGetter;
        private Func<Vector2> _pointedPositionGetter;
        private float _pointedPositionPointerDistance;

        private Camera _c;
        private float _objectsZ;
        private Transform _pointerTransform;
        private Canvas _pointerCanvas;
        private GameObject _pointerFx;
        private Transform _pointerFxTransform;
        private Renderer _pointerFxRenderer;

        private void Awake()
        {
            _pointerTransform = Pointer.transform;
            _pointerCanvas = Pointer.GetComponent<Canvas>();

            if (PointerFxPrefab != null)
            {
                _pointerFx = Instantiate(PointerFxPrefab);
            }
            else
            {
                // The placeholder lets Show, Hide and UpdatePointer move and toggle _pointerFx
                // without null checks. It has no Renderer, so _pointerFxRenderer stays null and
                // ChangeSorting skips it.
                _pointerFx = new GameObject {name = "EmptyFx"};
            }
            _pointerFx.SetActive(false);
            _pointerFxTransform = _pointerFx.transform;
            _pointerFxRenderer = _pointerFx.GetComponent<Renderer>();

            _c = Camera.main;
            var camZ = _c.transform.position.z;
            // The depth is one unit past the near clip plane from the camera's z, e.g. camera z
            // -10 with near plane 0.3 gives -8.7.
            _objectsZ = camZ + _c.nearClipPlane + 1f;
        }

        /// <summary>
        /// LateUpdate runs after every Update, so the getters see positions already moved this
        /// frame.
        /// </summary>
        private void LateUpdate()
        {
            UpdatePointer();
        }

        public void ChangeSorting(string sortingLayerName, int sortingOrder)
        {
            _pointerCanvas.sortingLayerName = sortingLayerName;
            _pointerCanvas.sortingOrder = sortingOrder;

            if (_pointerFxRenderer != null)
            {
                _pointerFxRenderer.sortingLayerName = sortingLayerName;
            }
        }

        public void Show(
            Func<Vector2> pointingPositionGetter
            , Func<Vector2> pointedPositionGetter
            , float pointedPositionPointerDistance
            , float pointerScale
            , float pointerFxScale)
        {
            Pointer.SetActive(true);
            _pointerFx.SetActive(true);
            _pointingPositionGetter = pointingPositionGetter;
            _pointedPositionGetter = pointedPositionGetter;
            _pointedPositionPointerDistance = pointedPositionPointerDistance;

            _pointerTransform.localScale = new Vector3(pointerScale, pointerScale, pointerScale);
            _pointerFxTransform.localScale = new Vector3(pointerFxScale, pointerFxScale, pointerFxScale);
        }

        public void Hide()
        {
            Pointer.SetActive(false);
            if (_pointerFx != null)
            {
                _pointerFx.SetActive(false);
            }
        }

        private void UpdatePointer()
        {
            if (Pointer.activeSelf)
            {
                var pointingPosition = _pointingPositionGetter.Invoke();
                var pointedPosition = _pointedPositionGetter.Invoke();
                var direction2d = pointedPosition - pointingPosition;

                // An exact left direction is given an explicit 180° turn about z rather than going
                // through FromToRotation, whose rotation axis is ambiguous for opposite vectors.
                var newRotation =
                    direction2d == Vector2.left
                    ? Quaternion.AngleAxis(180, Vector3.forward)
                    : Quaternion.FromToRotation(Vector2.right, direction2d);
                _pointerTransform.rotation = newRotation;

                // Steps back from the pointed position along the direction, e.g. pointing (0,0),
                // pointed (3,0), distance 1 gives (2,0). A zero direction normalizes to zero,
                // which leaves the pointer on the pointed position.
                var newPosition = pointedPosition - direction2d.normalized * _pointedPositionPointerDistance;
                _pointerTransform.position = new Vector3(newPosition.x, newPosition.y, _objectsZ);
                _pointerFxTransform.position = _pointerTransform.position;  // fx to pointer
            }
        }
    }
}
