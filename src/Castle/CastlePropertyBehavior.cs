/*
 * Drives one castle property row: it shows the property's localized name and current value, picks
 * its icon, and decides whether an upgrade can be offered. Configure must run before SetValue,
 * since SetValue reads the stored property type. The upgrade button checks the next level's
 * required player level, then shows either an unavailable popup or a confirmation popup;
 * confirming raises CastlePropertyUpgradeRequested for the parent screen. The description is
 * rebuilt on every language change until the row is destroyed.
 */
using Foundation;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.Localization;
using System;
using System.Linq;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Castle
{
    public class CastlePropertyBehavior : MonoBehaviour
    {
        public CastlePropertyTypeIcon[] PropertyIcons;
        public Text DescriptionText;
        public Image Icon;
        public Button UpgradeButton;
        /// <summary>
        /// Rich text template: {0} is the localized property name and {1} is the value, shown in a
        /// fixed color.
        /// </summary>
        private const string PropertyTemplate = "{0}: <color=\"#452706\">{1}</color>";

        private CastlePropertyType _propertyType;
        private CastlePropertyItemUpgrade[] _properties;
        private int _currentValue;
        private CastlePropertyItemUpgrade _nextPropertyUpgrade;

        private GameManager Game { get { return GameManager.Instance; } }
        public UiManager Ui { get { return UiManager.Instance; } }

        public event EventHandler<EventArgs<CastlePropertyType>> CastlePropertyUpgradeRequested;

        public void Configure(CastlePropertyType propertyType, bool buttonInteractable)
        {
            _propertyType = propertyType;
            _properties = Game.Castle.CastlePropertyItems[propertyType];
            // Single throws unless exactly one icon entry matches the type, so the icon array
            // needs one entry for each configured type.
            Icon.sprite = PropertyIcons.Where(x => x.Type == propertyType).Single().Icon;
            Icon.SetNativeSize();
            UpgradeButton.interactable = buttonInteractable;

            // Removing the handler before adding it keeps a repeated Configure call from
            // subscribing it twice.
            LocalizationService.OnLanguageChanged -= LocalizationService_OnLanguageChanged;
            LocalizationService.OnLanguageChanged += LocalizationService_OnLanguageChanged;
        }

        void OnDestroy()
        {
            LocalizationService.OnLanguageChanged -= LocalizationService_OnLanguageChanged;
        }

        public void SetValue(CastlePropertyItemUpgrade currentProperty)
        {
            _currentValue = currentProperty.Value;
            SetDescription();

            // The current level is used as an index into the level list; the next entry, if there
            // is one, is the upgrade offered.
            int index = GameManager.Instance.Castle.CurrentCastlePropertyLevel[_propertyType];
            CastlePropertyItemUpgrade[] properties = GameManager.Instance.Castle.CastlePropertyItems[_propertyType];

            // For example, with three levels and a current index of 2 there is no next entry, so
            // the upgrade button is hidden.
            if (properties.Length > index + 1)
            {
                _nextPropertyUpgrade = properties[index + 1];
            }
            else
            {
                _nextPropertyUpgrade = null;
                UpgradeButton.gameObject.SetActive(false);
            }
        }

        private void SetDescription()
        {
            DescriptionText.text = string.Format(PropertyTemplate, GetPropertyName(), _currentValue);
        }

        private string GetPropertyName()
        {
            switch (_propertyType)
            {
                case CastlePropertyType.VaultCapacity: return Texts.Castle_VaultCapacity;
                case CastlePropertyType.VaultRegenerationTime: return Texts.Castle_ValutRegenerationTime;
                case CastlePropertyType.BoardObjectCount: return Texts.Castle_BoardObjectCount;
                case CastlePropertyType.BoardSize: return Texts.Castle_BoardSize;
                case CastlePropertyType.Energy: return Texts.Castle_Energy;
                case CastlePropertyType.Doors: return Texts.Castle_Doors;
                default: throw new NotImplementedException("błędny parametr zamku");
            }
        }

        public void ButtonAction()
        {
            // Nothing happens at the last level, where no next upgrade is stored.
            if (_nextPropertyUpgrade != null)
            {
                // Players below the required level get the unavailable popup, with that level as
                // its text, instead of the property popup.
                if (_nextPropertyUpgrade.RequiredPlayerLevel > Game.Player.GetPlayerData().PlayerSummary.ExperienceLevel)
                {
                    Ui.ShowObjectUnavailablePopup(null, _nextPropertyUpgrade.RequiredPlayerLevel.ToString(), Common.LocalizationKeys.UiInfoCastleUpgradeUnavailable);
                }
                else
                {
                    UiManager.Instance.ShowCastlePropertyPopup(_currentValue, _nextPropertyUpgrade, _propertyType, UpgradeConfirmation);
                }
            }
        }

        public void UpgradeConfirmation()
        {
            // Raised through EventRaiser with the row's property type, so the listener knows which
            // property to upgrade.
            EventRaiser.Instance.RaiseEvent(CastlePropertyUpgradeRequested, new EventArgs<CastlePropertyType>(_propertyType));
        }

        private void LocalizationService_OnLanguageChanged(LocalizationService obj)
        {
            SetDescription();
        }
    }

    [Serializable]
    public class CastlePropertyTypeIcon
    {
        public CastlePropertyType Type;
        public Sprite Icon;
    }
}
