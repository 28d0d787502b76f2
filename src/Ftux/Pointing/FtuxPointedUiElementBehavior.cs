/*
 * Holds the transforms a tutorial pointer uses for one UI element, plus canvases listed as
 * unhidden, and turns two corner transforms into a world-space rect.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.Pointing
{
    public class FtuxPointedUiElementBehavior : MonoBehaviour
    {
        public Transform PointerTransform;
        public Transform OverlayHoleCornerATransform;
        public Transform OverlayHoleCornerBTransform;
        public Canvas[] UnhiddenCanvases;

        /// <summary>
        /// In world space
        /// </summary>
        public Rect GetOverlayHoleRect()
        {
            var rect = new Rect();
            var a = OverlayHoleCornerATransform.position;
            var b = OverlayHoleCornerBTransform.position;

            // The corners may be in either order. Sorting each axis keeps width and height
            // non-negative, e.g. a=(3,1), b=(1,4) gives x 1..3 and y 1..4. Z is ignored.
            if (a.x < b.x)
            {
                rect.xMin = a.x;
                rect.xMax = b.x;
            }
            else
            {
                rect.xMin = b.x;
                rect.xMax = a.x;
            }

            if (a.y < b.y)
            {
                rect.yMin = a.y;
                rect.yMax = b.y;
            }
            else
            {
                rect.yMin = b.y;
                rect.yMax = a.y;
            }

            return rect;
        }
    }
}
