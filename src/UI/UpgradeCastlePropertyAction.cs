/*
 * Upgrades a castle property for the coin cost of its next upgrade level. On a successful charge,
 * it applies the upgrade, logs analytics with the property name and level, plays the upgrade sound
 * and runs the confirm callback. The dialog is hidden whether or not the charge succeeded.
 */
using Assets.Scripts.UI;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.UI.Base;
using System;

namespace Passage.Assets.Scripts.UI
{
    public class UpgradeCastlePropertyAction : IUiAction
    {
        private Action _upgradeConfirmAction;
        private int _delayPayment;
        private CastlePropertyType _propertyType;
        private CastlePropertyItemUpgrade _nextPropertyUpgrade;

        public UpgradeCastlePropertyAction(Action upgradeConfirmAction, CastlePropertyItemUpgrade nextPropertyUpgrade, 
            CastlePropertyType propertyType)
        {
            _upgradeConfirmAction = upgradeConfirmAction;
            _propertyType = propertyType;
            _nextPropertyUpgrade = nextPropertyUpgrade;
        }

        public UiManager Ui { get { return UiManager.Instance; } }

        public void Execute(IUiObject ui)
        {
            // The store tag is the property name in lower case.
            if (GameManager.Instance.StoreTaker.TakeCoinsIfPossible(_nextPropertyUpgrade.Cost, ui, 
                ResourceItemType.Castle, _propertyType.ToString().ToLower()))
            {
                GameManager.Instance.Castle.UpgradeCastleProperty(_propertyType);
                GameManager.Instance.Analytics.CastleUpgradeEvent(_propertyType.ToString(), _nextPropertyUpgrade.Level);
                SoundController.Instance.PlayCastleUpgradeStart();
                // This callback has no null check, so it must be supplied to the constructor.
                _upgradeConfirmAction();
            }
            Ui.HideUiObject(ui);
        }
    }
}
