/*
 * Text tab created by the popup when a tab has no icons. Configure stores the popup, sets the text
 * and the starting look, and wires the click handlers. A click plays the tab sound, asks the popup
 * to mark this tab active and the others inactive, then runs the configured action on the popup's
 * content. When a localization key is set, the tab reloads its text each time the language changes
 * and unsubscribes when it is destroyed.
 */
using System;
using Foundation;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    public class UiPopupTabBehavior : MonoBehaviour, IUiPopupTab
    {
        public Text Text;
        public Button Button;
        public Image Image;

        public Sprite ActiveTabSprite;
        public Sprite UnactiveTabSprite;

        private UiPopupBehavior _parent;
        private string _textKey;

        public void Configure(UiPopupTabConfiguration configuration, UiPopupBehavior parent)
        {
            SetParent(parent);
            ConfigureText(configuration.Text);
            ConfigureImage(configuration.IsActive);
            ConfigureButton(configuration.Action);

            // Kept so OnDestroy knows whether a subscription exists and the handler knows which
            // key to load.
            _textKey = configuration.TextKey;

            if (string.IsNullOrEmpty(_textKey))
                return;

            // Removing the handler before adding it keeps a repeated Configure from subscribing it
            // twice.
            LocalizationService.OnLanguageChanged -= LocalizationService_OnLanguageChanged;
            LocalizationService.OnLanguageChanged += LocalizationService_OnLanguageChanged;

        }

        private void OnDestroy()
        {
            // Tabs with no key never subscribed, so there is nothing to remove.
            if (string.IsNullOrEmpty(_textKey))
                return;

            LocalizationService.OnLanguageChanged -= LocalizationService_OnLanguageChanged;
        }

        public void SetTabActive()
        {
            Image.sprite = ActiveTabSprite;
            // Dark text on the active sprite and light gold text on the inactive one.
            Text.color = new Color(0.196f, 0.196f, 0.196f);
        }

        public void SetTabUnactive()
        {
            Image.sprite = UnactiveTabSprite;
            Text.color = new Color(0.882f, 0.776f, 0.518f);
        }

        private void SetParent(UiPopupBehavior parent)
        {
            _parent = parent;
        }

        private void ConfigureText(string text)
        {
            Text.text = text;
        }

        private void ConfigureImage(bool active)
        {
            if (active)
                SetTabActive();
            else
                SetTabUnactive();
        }

        private void ConfigureButton(Func<GameObject, UnityEngine.Events.UnityAction> action)
        {
            // Clearing first keeps a repeated Configure from stacking handlers; the three handlers
            // run in the order they are added.
            Button.onClick.RemoveAllListeners();
            Button.onClick.AddListener(() => SoundController.Instance.PlayGeneralTabSelect());
            Button.onClick.AddListener(() => _parent.SetActiveTab(this));
            if (action != null)
            {
                // The action is called at click time with the popup's current content, so
                // SetContent must have run before the first click; the UnityAction it returns is
                // run immediately.
                Button.onClick.AddListener(() => action(_parent.Content.gameObject)());
            }
        }

        private void LocalizationService_OnLanguageChanged(LocalizationService obj)
        {
            Text.text = LocalizationService.Instance.Get(_textKey);
        }

    }
}
