/*
 * Records each child SpriteRenderer's sorting order once in Awake. It then applies one shared
 * sorting layer and an order offset measured from those recorded values, so repeated offset
 * changes do not add up. Awake must run before either Change method, because both read the
 * renderer array it creates.
 */
using UnityEngine;

namespace Passage.Assets.Scripts
{
    // Application of this script to GameObject with all necessary MonoBehaviours (like PlayerCostumizationDisplayBehavior or MonsterDisplayBehavior) 
    //  made possible change of it's sorting order from outside (for example to support "always on top" rendering).
    public class SpriteSortingModifierBehavior : MonoBehaviour
    {
        public GameObject Root;

        public string Layer;
        public int OrderOffset;

        private SpriteRenderer[] _spriteRenderers;
        private int[] _originalSortingOrders;

        private void Awake()
        {
            // By default GetComponentsInChildren includes this GameObject but skips inactive
            // children. Renderers added or activated after Awake are never adjusted.
            _spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
            _originalSortingOrders = new int[_spriteRenderers.Length];
            for (var spriteRendererIndex = 0; spriteRendererIndex < _spriteRenderers.Length; spriteRendererIndex++)
            {
                SpriteRenderer spriteRenderer = _spriteRenderers[spriteRendererIndex];
                _originalSortingOrders[spriteRendererIndex] = spriteRenderer.sortingOrder;
            }

            // Applies the inspector's Layer and OrderOffset at startup, so the object renders with
            // them from its first frame.
            ChangeSortingLayer(Layer);
            ChangeSortingOrderOffset(OrderOffset);
        }

        public void ChangeSortingLayer(string layerName)
        {
            Layer = layerName;
            for (var spriteRendererIndex = 0; spriteRendererIndex < _spriteRenderers.Length; spriteRendererIndex++)
            {
                _spriteRenderers[spriteRendererIndex].sortingLayerName = Layer;
            }
        }

        public void ChangeSortingOrderOffset(int sortingOrderOffset)
        {
            OrderOffset = sortingOrderOffset;
            for (var spriteRendererIndex = 0; spriteRendererIndex < _spriteRenderers.Length; spriteRendererIndex++)
            {
                // The offset is added to the recorded original, not to the current order. For
                // example, an original of 3 with offset 100 gives 103, and a later offset of 5
                // gives 8, not 108.
                _spriteRenderers[spriteRendererIndex].sortingOrder = _originalSortingOrders[spriteRendererIndex] + OrderOffset;
            }
        }
    }
}
