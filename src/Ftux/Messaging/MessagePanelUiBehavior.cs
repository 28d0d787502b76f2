/*
 * Shows and hides a message panel. Show places the given content in ContentPlaceholder through
 * ContentSetter before activating Body.
 */
using Passage.Assets.Scripts.UI;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.Messaging
{
    public class MessagePanelUiBehavior : MonoBehaviour
    {
        public static MessagePanelUiBehavior Current { get; private set; }

        public GameObject Body;
        public RectTransform ContentPlaceholder;

        private void Awake()
        {
            // The instance that awoke last replaces any earlier one as Current.
            Current = this;
        }

        public void Show(RectTransform content)
        {
            ContentSetter.SetContent(ContentPlaceholder, content);
            Body.SetActive(true);
        }

        public void Hide()
        {
            Body.SetActive(false);
        }
    }
}
