using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.Pointing
{
    /// <summary>
    /// Points the position of a pointer for a predefined UI element
    /// </summary>
    public interface IFtuxPointerTarget
    {
        /// <summary>
        /// Position for the pointer
        /// </summary>
        Vector2 Position { get; }

        /// <summary>
        /// Bounding box for text popup to show around.
        /// </summary>
        Rect BoundingBox { get; }

        /// <summary>
        /// Do any essential configurations before it is actually shown.
        /// </summary>
        void PrepareBeforeShow();

        /// <summary>
        /// Undo any configurations before it is actually hidden.
        /// </summary>
        void CleanupBeforeHide();
    }
}
