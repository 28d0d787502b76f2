using UnityEngine;

namespace Passage.Assets.Scripts.UI
{
    /// <summary>
    /// Marks the scene's root canvas, so UI parts can read its render mode.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class RootCanvasBehavior : MonoBehaviour
    {
        /// <summary>
        /// The most recently awakened root canvas; cleared when it is destroyed.
        /// </summary>
        public static RootCanvasBehavior Current { get; private set; }

        public Canvas Canvas { get; private set; }

        private void Awake()
        {
            Canvas = GetComponent<Canvas>();
            Current = this;
        }

        private void OnDestroy()
        {
            if (Current == this)
            {
                Current = null;
            }
        }
    }
}
