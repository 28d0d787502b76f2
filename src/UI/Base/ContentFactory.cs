using UnityEngine;

namespace Passage.Assets.Scripts.UI.Base
{
    /// <summary>
    /// Makes the content shown inside the narrator or the message panel; ContentSetter places it
    /// later.
    /// </summary>
    public static class ContentFactory
    {
        /// <summary>
        /// The copy starts inactive and unparented, until ContentSetter shows it in a placeholder.
        /// </summary>
        public static RectTransform Instantiate(GameObject prefab)
        {
            GameObject content = Object.Instantiate(prefab);
            content.SetActive(false);
            return content.GetComponent<RectTransform>();
        }
    }
}
