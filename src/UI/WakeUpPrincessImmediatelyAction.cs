/*
 * Pays to wake a princess right away with a preset cost in gems or coins. When the charge
 * succeeds, it logs analytics and runs an optional confirm callback. Unlike WakeUpPrincessAction,
 * it hides no dialog, raises no event and removes no notification.
 */
using Assets.Scripts.UI;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine.Events;

namespace Passage.Assets.Scripts.UI
{
    public class WakeUpPrincessImmediatelyAction : IUiAction
    {
        private CostByCurrency _cost;
        private int _princessRank;
        private UnityAction _confirmAction;

        public WakeUpPrincessImmediatelyAction(CostByCurrency cost, int princessRank, UnityAction confirmAction)
        {
            _cost = cost;
            _princessRank = princessRank;
            _confirmAction = confirmAction;
        }

        public IGameManager Game { get { return GameManager.Instance; } }

        public void Execute(IUiObject ui)
        {
            // Currencies other than gems and coins do nothing.
            switch(_cost.Currency)
            {
                case CostByCurrency.CostCurrency.Gems:
                    WakeUpByGems(_cost.Value, ui);
                    break;
                case CostByCurrency.CostCurrency.Coins:
                    WakeUpByCoins(_cost.Value, ui);
                    break;
            }
        }

        void WakeUpByGems(int value, IUiObject ui)
        {
            // The charge reads the stored cost value directly.
            if (Game.StoreTaker.TakeGemsIfPossible(_cost.Value, ui, ResourceItemType.Princess, "princessSpeedup"))
            {
                Game.Analytics.CastlePrincesCooldown();
                // The callback is optional and runs after the analytics event.
                if (_confirmAction != null)
                {
                    _confirmAction();
                }
            }
        }

        void WakeUpByCoins(int value, IUiObject ui)
        {
            if (Game.StoreTaker.TakeCoinsIfPossible(_cost.Value, ui, ResourceItemType.Princess, "princessSpeedup"))
            {
                Game.Analytics.CastlePrincesCooldown();
                if (_confirmAction != null)
                {
                    _confirmAction();
                }
            }
        }
    }
}
