/*
 * Fades an object's sprites in edit mode. Translucent only stores a flag; in edit mode, each
 * LateUpdate applies alpha 0.3 when the flag is set, or 1 when it is not, to every SpriteRenderer
 * collected in Start. Outside edit mode alpha is left as it is, so the last applied value remains.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    using UnityEngine;

    public class TranslucentableBoardObjectBehavior : MonoBehaviour
    {
        private bool _translucentEnabled;

        private SpriteRenderer[] _spriteRenderers;

        public TranslucentableBoardObjectBehavior()
        {
        }

        private void Start()
        {
            // Renderers are collected once, inactive ones included; renderers added later are not
            // faded.
            _spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
        }

        private void LateUpdate()
        {
            if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Edit)
            {
                RefreshTranslucent();
            }
        }

        public void Translucent(bool enable)
        {
            _translucentEnabled = enable;
        }

        private void RefreshTranslucent()
        {
            float alpha;
            
            if (_translucentEnabled)
            {
                alpha = 0.3f;
            }
            else
            {
                alpha = 1.0f;
            }

            // The array stays null until Start has run, so an earlier LateUpdate does nothing.
            if (_spriteRenderers != null)
            {
                foreach (SpriteRenderer spriteRenderer in _spriteRenderers)
                {
                    var color = spriteRenderer.color;
                    spriteRenderer.color = new Color
                        (
                            color.r,
                            color.g,
                            color.b,
                            alpha
                        );
                }
            }
        }
    }
}
