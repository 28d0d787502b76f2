/*
 * Wakes a sleeping princess early for gems or coins. The single-argument constructor prices the
 * speed-up from the time left until the wake-up time, converted to gems by the config. That gem
 * cost stays 0 when the main story forces the speed-up, and premium mode turns it into coins.
 * After a successful charge, the dialog is hidden, analytics are logged and the wake-up is raised
 * on the chamber event aggregator.
 */
using System;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.Castle.UI;
using Passage.Assets.Scripts.Castle;

namespace Passage.Assets.Scripts.UI
{
    public class WakeUpPrincessAction : IUiAction
    {
        private CostByCurrency _cost;
        private SleepingPrincessInfo _wakingUpPrincessInfo;

        public WakeUpPrincessAction(CostByCurrency cost, SleepingPrincessInfo wakingUpPrincessInfo)
        {
            _cost = cost;
            _wakingUpPrincessInfo = wakingUpPrincessInfo;
        }

        public WakeUpPrincessAction(SleepingPrincessInfo wakingUpPrincessInfo)
        {
            // WakeUpTime must have a value; subtracting the server time gives the time still left
            // before the princess wakes.
            TimeSpan halfRegularGemCost = wakingUpPrincessInfo.WakeUpTime.Value - Game.Time.GetServerTime();
            int wakeUpGemCost = 0;
            // When the story context forces the speed-up, the gem cost stays 0 before any premium
            // conversion.
            if (!MainStoryProvider.PersistentContext.Output.PrincessWakeupExplanation.ForceToSpeedUpWakeUpForGivenCurrency)
            {
                wakeUpGemCost = Game.Config.GetGemsFromTime(halfRegularGemCost);
            }

            // Game reads the GameManager singleton, so it must exist when this constructor runs.
            var cost = Game.Version.PremiumMode ?
                new CostByCurrency(Game.Store.GetCoinsFromGems(wakeUpGemCost), CostByCurrency.CostCurrency.Coins) :
                new CostByCurrency(wakeUpGemCost, CostByCurrency.CostCurrency.Gems);

            _cost = cost;
            _wakingUpPrincessInfo = wakingUpPrincessInfo;
        }

        public IGameManager Game { get { return GameManager.Instance; } }
        public UiManager Ui { get { return UiManager.Instance; } }

        public void Execute(IUiObject ui)
        {
            // Currencies other than gems and coins charge nothing and raise no wake-up.
            switch (_cost.Currency)
            {
                case CostByCurrency.CostCurrency.Gems:
                    WakeUpByGems(_cost.Value, ui);
                    break;
                case CostByCurrency.CostCurrency.Coins:
                    WakeUpByCoins(_cost.Value, ui);
                    break;
            }
            // The woke-up notification is removed after every Execute, even when the charge failed
            // or no currency matched.
            Game.Notification.RemovePrincessWokeUpNotification();
        }

        void WakeUpByGems(int value, IUiObject ui)
        {
            if (Game.StoreTaker.TakeGemsIfPossible(value, ui, ResourceItemType.Princess, "princessSpeedup"))
            {
                // A null dialog is allowed here; only the hide is skipped, and the analytics and
                // wake-up event still follow.
                if (ui != null)
                {
                    Ui.HideUiObject(ui);
                }
                Game.Analytics.CastlePrincesCooldown();
                PrincessChambersEventAggregator.Instance.RaisePrincessWakeUpDone(_wakingUpPrincessInfo);
            }
        }

        void WakeUpByCoins(int value, IUiObject ui)
        {
            if (Game.StoreTaker.TakeCoinsIfPossible(value, ui, ResourceItemType.Princess, "princessSpeedup"))
            {
                if (ui != null)
                {
                    Ui.HideUiObject(ui);
                }
                Game.Analytics.CastlePrincesCooldown();
                PrincessChambersEventAggregator.Instance.RaisePrincessWakeUpDone(_wakingUpPrincessInfo);
            }
        }
    }
}
