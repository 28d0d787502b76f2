using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork
{
    /// <summary>
    /// Conversions between the screen and the board for the main orthographic camera.
    /// </summary>
    public static class CameraHelper
    {
        /// <summary>
        /// The world offset of a screen point from the centre of the camera view.
        /// </summary>
        public static Vector2 ScreenLocationToWorldOffset(Vector2 screenLocation)
        {
            var camera = Camera.main;
            Vector2 world = camera.ScreenToWorldPoint(new Vector3(screenLocation.x, screenLocation.y, 0));
            Vector2 centre = camera.transform.position;

            return world - centre;
        }

        /// <summary>
        /// The part of the world the main camera shows, less the margins (fractions of the view:
        /// XMin left, XMax right, YMin bottom, YMax top).
        /// </summary>
        public static RectArea ViewportWorldArea(RectArea viewportMargin)
        {
            var camera = Camera.main;
            Vector2 centre = camera.transform.position;
            float height = camera.orthographicSize * 2;
            float width = height * camera.aspect;

            float xMin = centre.x - width / 2;
            float yMin = centre.y - height / 2;

            return new RectArea(
                xMin + width * viewportMargin.XMin,
                xMin + width * (1 - viewportMargin.XMax),
                yMin + height * viewportMargin.YMin,
                yMin + height * (1 - viewportMargin.YMax));
        }

        /// <summary>
        /// True while some of the box (world units, cell centres) can be seen inside the viewport
        /// margins.
        /// </summary>
        public static bool BoundingBoxInViewport(RectArea viewportMargin, RectArea boundingBox)
        {
            var viewport = ViewportWorldArea(viewportMargin);

            return boundingBox.XMax + BW.BoardObjectWorldSizeDiv2 >= viewport.XMin
                   && boundingBox.XMin - BW.BoardObjectWorldSizeDiv2 <= viewport.XMax
                   && boundingBox.YMax + BW.BoardObjectWorldSizeDiv2 >= viewport.YMin
                   && boundingBox.YMin - BW.BoardObjectWorldSizeDiv2 <= viewport.YMax;
        }
    }
}
