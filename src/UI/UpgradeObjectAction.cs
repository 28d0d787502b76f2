/*
 * Charges for the next upgrade level of a board object and runs a confirm callback on success. The
 * price is the next upgrade's price plus the delay payment; for example, 100 plus 20 charges 120
 * coins. Nothing is charged when the object is null or already at the maximum level in its
 * inventory entry, and the dialog is hidden in every case.
 */
using System;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.UI
{
    public class UpgradeObjectAction : IUiAction
    {
        private Action _upgradeConfirmAction;
        private int _delayPayment;
        private IUpgradableObject _upgradeObject;

        public UpgradeObjectAction(Action upgradeConfirmAction, int delayPayment, IUpgradableObject upgradeObject)
        {
            _upgradeConfirmAction = upgradeConfirmAction;
            _delayPayment = delayPayment;
            _upgradeObject = upgradeObject;
        }

        public UiManager Ui { get { return UiManager.Instance; } }

        public void Execute(IUiObject ui)
        {
            if (_upgradeObject != null)
            {
                // The object must also be an IBoardObject, because its Name is used to find its
                // inventory entry.
                var upgradeBoardObject = _upgradeObject as IBoardObject;
                var objectInventory = GameManager.Instance.Inventory.GetInventoryBoardObject(upgradeBoardObject.Name);

                int maxLevel = objectInventory.MaxUpgradeLevel();

                // For example, an object at level 3 whose maximum is 3 is not charged, and the
                // dialog is only hidden.
                if (_upgradeObject.Level < maxLevel)
                {
                    var itemUpgrade = objectInventory.NextUpgrade(_upgradeObject.Level);
                    int cost = itemUpgrade.Price + _delayPayment;

                    if (GameManager.Instance.StoreTaker.TakeCoinsIfPossible(cost, ui, ResourceItemType.Editor, "editorUpgrade"))
                    {
                        if (_upgradeConfirmAction != null)
                        {
                            _upgradeConfirmAction();
                        }
                    }
                }
            }

            Ui.HideUiObject(ui);
        }
    }
}
