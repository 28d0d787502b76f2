/*
 * Keeps every child sprite of a board object layered by board row. Rows with a larger board Y get
 * lower sorting orders, each child keeps its relative order, and Watchman and Ghost sit above
 * other types in the same row. Start records the relative orders and applies the first layering.
 * FixedUpdate then recomputes it every third physics step when the object has moved or
 * RefreshSortingOrderRequested is set.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class MultiSpriteRendererSortingOrderBehavior : MonoBehaviour
    {
        private const int SortingOrderResolution = 50;

        private IBoardObject _boardObject;

        private Transform _transform;

        private SpriteRenderer[] _spriteRenderers;
        private int[] _initialSortingOrders;
        private Vector2 _previousPosition;

        private int _fixedFrameIntervalCounter;

        public int OuterOffset { get; set; }

        public bool RefreshSortingOrderRequested { get; set; }

        private void Start()
        {
            _boardObject = GetComponent<IBoardObject>();
            
            if (_boardObject == null)
            {
                throw new ComponentRequiredException("Component of type IBoardObject is required. Object name is " + gameObject.name + ".");
            }

            this._transform = transform;

            // Includes inactive children, so renderers that are switched on later are layered too.
            _spriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);

            _initialSortingOrders = new int[_spriteRenderers.Length];

            if (_spriteRenderers.Length > 0)
            {
                int minimalSortingOrder = _spriteRenderers[0].sortingOrder;

                for(int i = 0; i < _spriteRenderers.Length; i++)
                {
                    int rendererSortingOrder = _spriteRenderers[i].sortingOrder;
                    _initialSortingOrders[i] = rendererSortingOrder;

                    if(rendererSortingOrder < minimalSortingOrder)
                    {
                        minimalSortingOrder = rendererSortingOrder;
                    }
                }

                // Rebases the orders on the smallest one, so 5, 7 and 6 become 0, 2 and 1.
                for(int i = 0; i < _initialSortingOrders.Length; i++)
                {
                    _initialSortingOrders[i] -= minimalSortingOrder;
                }
            }

            SetSortingOrder(this._transform.position);
        }

        private void FixedUpdate()
        {
            this._fixedFrameIntervalCounter++;
            // The counter cycles 1, 2, 0, so the body below runs on every third call.
            this._fixedFrameIntervalCounter = this._fixedFrameIntervalCounter%3;

            if (this._fixedFrameIntervalCounter == 0)
            {
                if (RefreshSortingOrderRequested || this._previousPosition != (Vector2) this._transform.position)
                {
                    SetSortingOrder(this._transform.position);
                }

                if (RefreshSortingOrderRequested)
                {
                    RefreshSortingOrderRequested = false;
                }

                // The position is stored even when nothing changed, so the next check compares
                // against the latest sample.
                this._previousPosition = this._transform.position;
            }
        }

        private void SetSortingOrder(Vector2 wPosition)
        {
            Int32Vector2 bPosition = BW.WorldPositionToBoardPosition(wPosition);

            int sortingOrder;

            switch (_boardObject.TypeId)
            {
                case BoardObjectTypeId.Watchman:
                    // Each row spans 50 orders: at row Y = 3 a Ghost gets -148, a Watchman -149
                    // and other types -150, before OuterOffset is added. Rows stay apart only
                    // while the relative orders, these bonuses and OuterOffset together stay
                    // within 0 to 49.
                    sortingOrder = -bPosition.Y * SortingOrderResolution + 1;
                    break;

                case BoardObjectTypeId.Ghost:
                    sortingOrder = -bPosition.Y * SortingOrderResolution + 2;
                    break;

                default:
                    sortingOrder = -bPosition.Y * SortingOrderResolution;
                    break;
            }

            sortingOrder += OuterOffset;

            SetSortingOrder(sortingOrder);
        }

        private void SetSortingOrder(int offset)
        {
            for (int i = 0; i < _spriteRenderers.Length; i++)
            {
                // With offset -148 and relative orders 0, 2, 1, the renderers get -148, -146 and
                // -147.
                _spriteRenderers[i].sortingOrder = offset + _initialSortingOrders[i];
            }
        }
    }
}
