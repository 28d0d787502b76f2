/*
 * Buys an extra princess chamber for a cost in gems or coins. Execute picks a path by the cost's
 * currency. After a successful charge, the chamber is purchased, listeners are notified through
 * the chamber event aggregator and the question dialog is hidden. A failed charge leaves the
 * dialog open and changes nothing.
 */
using Passage.Assets.Scripts.Castle.UI;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine.Events;

namespace Passage.Assets.Scripts.UI
{
    public class ExpandPrincessChamberAction : IUiAction
    {
        private CostByCurrency _cost;

        public ExpandPrincessChamberAction(CostByCurrency cost)
        {
            _cost = cost;
        }

        public IGameManager Game { get { return GameManager.Instance; } }
        public UiManager Ui { get { return UiManager.Instance; } }

        public void Execute(IUiObject ui)
        {
            // A currency other than gems or coins does nothing.
            switch (_cost.Currency)
            {
                case CostByCurrency.CostCurrency.Gems:
                    PurchaseSlotByGems(_cost.Value, ui);
                    break;
                case CostByCurrency.CostCurrency.Coins:
                    PurchaseSlotByCoins(_cost.Value, ui);
                    break;
            }
        }

        void PurchaseSlotByGems(int value, IUiObject questionUi)
        {
            if (Game.StoreTaker.TakeGemsIfPossible(value, questionUi, ResourceItemType.Princess, "princessSlot"))
            {
                // The chamber is purchased before the done event is raised.
                Game.Princess.PurchaseExtraChamber();
                PrincessChambersEventAggregator.Instance.RaisePurchaseSlotDone();
                Ui.HideUiObject(questionUi);
            }
        }

        void PurchaseSlotByCoins(int value, IUiObject questionUi)
        {
            if (Game.StoreTaker.TakeCoinsIfPossible(value, questionUi, ResourceItemType.Princess, "princessSlot"))
            {
                Game.Princess.PurchaseExtraChamber();
                // Only the coin path sends the slot-unlocked analytics event.
                Game.Analytics.CastlePrincesSlotUnlockedEvent();
                PrincessChambersEventAggregator.Instance.RaisePurchaseSlotDone();
                Ui.HideUiObject(questionUi);
            }
        }
    }
}
