/*
 * Pays to finish an upgrade early and then runs a confirm callback. The cost is either given
 * directly or built from a gem price, which premium mode converts into coins through the store.
 * Execute picks a path by currency. The callback runs only after a successful charge, and this
 * action never hides the dialog.
 */
using System;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine.Events;

namespace Passage.Assets.Scripts.UI
{
    public class SpeedUpUpgradingObjectAction : IUiAction
    {
        private CostByCurrency _cost;
        private UnityAction _confirmAction;

        public SpeedUpUpgradingObjectAction(CostByCurrency cost, UnityAction confirmAction)
        {
            _cost = cost;
            _confirmAction = confirmAction;
        }

        public SpeedUpUpgradingObjectAction(int gemCost, UnityAction confirmAction)
        {
            // Game reads the GameManager singleton, so it must already exist when this constructor
            // runs; a gem cost of 5 becomes the store's coin amount for 5 gems in premium mode, or
            // stays 5 gems otherwise.
            var cost = Game.Version.PremiumMode ?
                new CostByCurrency(Game.Store.GetCoinsFromGems(gemCost), CostByCurrency.CostCurrency.Coins) :
                new CostByCurrency(gemCost, CostByCurrency.CostCurrency.Gems);

            _cost = cost;
            _confirmAction = confirmAction;
        }

        public IGameManager Game { get { return GameManager.Instance; } }

        public void Execute(IUiObject ui)
        {
            // Currencies other than gems and coins are ignored, so nothing is charged and the
            // callback does not run.
            switch (_cost.Currency)
            {
                case CostByCurrency.CostCurrency.Gems:
                    SpeedUpByGems(_cost.Value, ui);
                    break;
                case CostByCurrency.CostCurrency.Coins:
                    SpeedUpByCoins(_cost.Value, ui);
                    break;
            }
        }

        void SpeedUpByGems(int value, IUiObject ui)
        {
            if (Game.StoreTaker.TakeGemsIfPossible(value, ui, ResourceItemType.Editor, "editorSpeedup"))
            {
                if (_confirmAction != null)
                {
                    _confirmAction();
                }
            }
        }

        void SpeedUpByCoins(int value, IUiObject ui)
        {
            if (Game.StoreTaker.TakeCoinsIfPossible(value, ui, ResourceItemType.Editor, "editorSpeedup"))
            {
                if (_confirmAction != null)
                {
                    _confirmAction();
                }
            }
        }
    }
}
