/*
 * Icon tab created by the popup when a tab has TabIcons. Configure copies the active and inactive
 * icons, stores the popup and sets the starting look, so TabIcons must not be null. Clicks follow
 * the same flow as the text tab: sound, then the popup marks this tab active, then the action runs
 * on the popup's content. Switching state changes both the icon and the background.
 */
using System;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    public class UiPopupTabWithIconBehavior : MonoBehaviour, IUiPopupTab
    {
        public Button Button;
        public Image Background;
        public Image Icon;
        public Sprite ActiveBackground;
        public Sprite InactiveBackground;

        private UiPopupBehavior _parent;
        private Sprite _activeIcon;
        private Sprite _inactiveIcon;

        public void Configure(UiPopupTabConfiguration configuration, UiPopupBehavior parent)
        {
            _activeIcon = configuration.TabIcons.ActiveIcon;
            _inactiveIcon = configuration.TabIcons.InactiveIcon;
            SetParent(parent);
            ConfigureImage(configuration.IsActive);
            ConfigureButton(configuration.Action);
        }

        public void SetTabActive()
        {
            Icon.sprite = _activeIcon;
            // Active and inactive icons can differ in size, so the image is resized to each
            // sprite.
            Icon.SetNativeSize();
            Background.sprite = ActiveBackground;
        }

        public void SetTabUnactive()
        {
            Icon.sprite = _inactiveIcon;
            Icon.SetNativeSize();
            Background.sprite = InactiveBackground;
        }

        private void SetParent(UiPopupBehavior parent)
        {
            _parent = parent;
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
            // Clearing first keeps a repeated Configure from stacking handlers.
            Button.onClick.RemoveAllListeners();
            Button.onClick.AddListener(() => SoundController.Instance.PlayGeneralTabSelect());
            Button.onClick.AddListener(() => _parent.SetActiveTab(this));
            if (action != null)
            {
                // Runs against the content present at click time, so the popup's content must
                // already be set.
                Button.onClick.AddListener(() => action(_parent.Content.gameObject)());
            }
        }
    }
}
