/*
 * Holds the settings one popup is built from: title text, localization key, size, whether the
 * close button is hidden, a callback run on close, and the tabs. The constructors chain down to
 * the six-argument one.
 */
using System;
using System.Collections.Generic;

namespace Passage.Assets.Scripts.UI.Base
{
    public class UiPopupConfiguration
    {
        /// <summary>
        /// Default: no title or key, Small size, close button shown, no callback and an empty tab
        /// list.
        /// </summary>
        public UiPopupConfiguration() : this(null, null, UiPopupSize.Small, false, null)
        { }

        /// <summary>
        /// Supplies a fresh empty tab list, so tabs can be added without a null check.
        /// </summary>
        public UiPopupConfiguration(string title, string titleKey, UiPopupSize size, bool withoutClose, Action closeCallback)
            : this(title, titleKey, size, withoutClose, closeCallback, new List<UiPopupTabConfiguration>())
        { }

        public UiPopupConfiguration(string title, string titleKey, UiPopupSize size, bool withoutClose, Action closeCallback, List<UiPopupTabConfiguration> tabs)
        {
            Title = title;
            TitleKey = titleKey;
            Size = size;
            WithoutClose = withoutClose;
            CloseCallback = closeCallback;
            Tabs = tabs;
        }

        public string Title { get; set; }

        public string TitleKey { get; set; }

        public UiPopupSize Size { get; set; }

        public bool WithoutClose { get; set; }

        public Action CloseCallback { get; set; }

        public List<UiPopupTabConfiguration> Tabs { get; set; }
    }
}
