/*
 * Settings for one popup tab: a text tab when TabIcons is null, otherwise an icon tab.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Passage.Assets.Scripts.UI.Base
{
    public class UiPopupTabConfiguration
    {
        public string Text { get; set; }
        public string TextKey { get; set; }
        public TabIcon TabIcons { get; set; }
        public bool IsActive { get; set; }
        public Func<GameObject, UnityAction> Action { get; set; }
    }
}
