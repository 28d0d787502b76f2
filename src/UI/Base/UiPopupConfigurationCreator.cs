/*
 * Fluent builder for popup settings. Create makes a new configuration, and each With method or
 * property changes that same object and returns the builder, so calls chain. AsSmall, AsMedium,
 * AsLarge and WithoutClose are property getters with side effects, so reading them changes the
 * configuration. TabIcon pairs the sprites a tab shows when it is active and when it is inactive.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Passage.Assets.Scripts.UI.Base
{
    /// <summary>
    /// Serializable so both sprites can be assigned in the Inspector, e.g. inside
    /// WardrobeTabConfiguration.
    /// </summary>
    [Serializable]
    public class TabIcon
    {
        public Sprite ActiveIcon;
        public Sprite InactiveIcon;
    }

    public class UiPopupConfigurationCreator
    {
        public UiPopupConfiguration Configuration { get; private set; }

        public UiPopupConfigurationCreator WithTitle(string title)
        {
            Configuration.Title = title;
            return this;
        }

        public UiPopupConfigurationCreator WithTitleKey(string titleKey)
        {
            Configuration.TitleKey = titleKey;
            return this;
        }

        public UiPopupConfigurationCreator WithSize(UiPopupSize size)
        {
            Configuration.Size = size;
            return this;
        }

        /// <summary>
        /// These are properties, so a chain reads Create().AsSmall.WithTitle(...) with no
        /// parentheses after AsSmall.
        /// </summary>
        public UiPopupConfigurationCreator AsSmall { get { return WithSize(UiPopupSize.Small); } }
        public UiPopupConfigurationCreator AsMedium { get { return WithSize(UiPopupSize.Medium); } }
        public UiPopupConfigurationCreator AsLarge { get { return WithSize(UiPopupSize.Large); } }

        /// <summary>
        /// Only ever sets the flag to true; the builder offers no way back to a shown close button.
        /// </summary>
        public UiPopupConfigurationCreator WithoutClose
        {
            get
            {
                Configuration.WithoutClose = true;
                return this;
            }
        }

        public UiPopupConfigurationCreator WithCloseCallback(Action closeCallback)
        {
            Configuration.CloseCallback = closeCallback;
            return this;
        }

        /// <summary>
        /// Adds a text tab. The action receives the popup content's GameObject and returns the
        /// handler the tab runs when it is clicked.
        /// </summary>
        public UiPopupConfigurationCreator WithTab(string text, string textKey, Func<GameObject, UnityAction> action, bool isActive = false)
        {
            Configuration.Tabs.Add( new UiPopupTabConfiguration() { Text = text, TextKey = textKey, Action = action, IsActive = isActive });
            return this;
        }

        /// <summary>
        /// Adds an icon tab; a non-null TabIcons is what makes the popup create the icon-tab prefab
        /// instead of the text one.
        /// </summary>
        public UiPopupConfigurationCreator WithTab(TabIcon tabIcons, Func<GameObject, UnityAction> action, bool isActive = false)
        {
            Configuration.Tabs.Add(new UiPopupTabConfiguration() { TabIcons = tabIcons, Action = action, IsActive = isActive });
            return this;
        }

        /// <summary>
        /// The only way to get a builder, since it is what sets Configuration; each call starts
        /// from the defaults.
        /// </summary>
        public static UiPopupConfigurationCreator Create()
        {
            return new UiPopupConfigurationCreator() { Configuration = new UiPopupConfiguration() };
        }
    }
}
