/*
 * Confirm action that charges a coin cost and, only if the charge succeeds, grants one booster of
 * the chosen type, hides the dialog and then runs an optional callback.
 */
using Assets.Scripts.UI;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.LevelBoard;
using Passage.Assets.Scripts.UI.Base;
using System;
using UnityEngine.Events;

namespace Passage.Assets.Scripts.UI
{
    public class BuyBoosterAction : IUiAction
    {
        private int _cost;
        private BoosterTypes _boosterType;
        private UnityAction _execAfterBuy;

        public BuyBoosterAction(int cost, BoosterTypes boosterType, UnityAction execAfterBuy)
        {
            _cost = cost;
            _boosterType = boosterType;
            _execAfterBuy = execAfterBuy;
        }

        public IGameManager Game { get { return GameManager.Instance; } }
        public UiManager Ui { get { return UiManager.Instance; } }

        public void Execute(IUiObject ui)
        {
            // The booster name in lower case becomes the store tag; for example,
            // BoosterTypes.DoubleCoins gives "doublecoins".
            var tag = _boosterType.ToString().ToLower();

            // When the charge fails, nothing is granted, the dialog stays open and the callback
            // does not run.
            if (Game.StoreTaker.TakeCoinsIfPossible(_cost, ui, ResourceItemType.Boost, tag))
            {
                switch (_boosterType)
                {
                    case BoosterTypes.Ghost:
                        Game.LevelBooster.AddGhostBooster(1);
                        break;
                    case BoosterTypes.DoubleEnergy:
                        Game.LevelBooster.AddDoubleEnergyBooster();
                        break;
                    case BoosterTypes.DoubleCoins:
                        Game.LevelBooster.AddDoubleCoinsBooster();
                        break;
                }

                // The dialog is hidden before the callback runs.
                Ui.HideUiObject(ui);

                if (_execAfterBuy != null)
                {
                    _execAfterBuy();
                }
            }
        }
    }
}
