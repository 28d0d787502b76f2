/*
 * Drives the game-type hub. Start reads the module flags once to show lock chains and the
 * challenge price, sets the princess and full-vault indicators, then subscribes to the princess
 * timer. Tapping a locked castle or editor opens a popup naming the level that unlocks it, and a
 * locked challenge shows the save-a-level info. Unlocked entries play a sound and navigate. When
 * the timer fires TimerDone, the ready badge replaces the countdown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Castle;
using Passage.Assets.Scripts.Common;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.UI
{
    public class GameTypeUiBehaviour : UiBehaviour
    {
        public Image challangeChainImage;
        public Image challangePriceLabelImage;
        public Text challangePriceText;
        public Image myCastleChainImage;
        public Image editorChainImage;
        public GameObject princessImage;
        public GameObject princessWakeUpPanel;
        public GameObject princessLabelPanel;
        public WaitingTimer princessTimer;
        public GameObject princessReady;
        public Image moneyImage;

        public override UiObjectType ObjectType
        {
            get
            {
                return UiObjectType.Hud;
            }
        }

        public override void Start()
        {
            base.Start();
            Initialize();
            princessTimer.TimerDone += OnPrincessTimerDone;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Detaching here stops the timer from calling into a destroyed hub.
            princessTimer.TimerDone -= OnPrincessTimerDone;
        }

        public void ShowCastle()
        {
            if (Game.Module.IsCastleEnabled)
            {
                SoundController.Instance.PlayWorldEntranceCastle();
                Game.Navigation.LoadCastle();
            }
            else
            {
                // The number is formatted into the popup's AvailableAfterLevelCompleted text; the
                // editor path passes 9.
                ShowAvailableAfterLevelCompleted(3);
            }
        }

        public void ShowEditor()
        {
            if (Game.Module.IsEditorEnabled)
            {
                SoundController.Instance.PlayWorldEntranceEditor();
                // Sets the level id that the editor menu's GoToHome later reads back through
                // GetCurrentLevelIdToEdit.
                Game.Level.SetCurrentLevelIdToEdit(CommonConstant.PlayerLevel);
                Game.Navigation.LoadEditor();
            }
            else
            {
                ShowAvailableAfterLevelCompleted(9);
            }
        }

        public void Challange()
        { 
            if (Game.Module.IsChallangeEnabled)
            { 
                SoundController.Instance.PlayWorldEntrancePlayerChallange();
                Game.Analytics.ChallengeOpenedEvent();
                LevelLoader.Instance.PlayOnlineLevel(null);
            }
            else
            {
                ShowChallangeInfo();
            }
        }

        private void Initialize()
        {
            var isChallangeEnabled = Game.Module.IsChallangeEnabled;
            var isCastleEnabled = Game.Module.IsCastleEnabled;
            var isEditorEnabled = Game.Module.IsEditorEnabled;

            challangeChainImage.gameObject.SetActive(!isChallangeEnabled);
            challangePriceLabelImage.gameObject.SetActive(isChallangeEnabled);

            var coinCost = Game.Config.CoinCostForSkipOnlineLevel;

            // A cost of 0 shows the localized free label instead of "0".
            challangePriceText.text = coinCost == 0
                ? Texts.UI_Free
                : coinCost.ToString();

            myCastleChainImage.gameObject.SetActive(!isCastleEnabled);
            editorChainImage.gameObject.SetActive(!isEditorEnabled);

            var princesses = Game.Princess.GetSleepingPrincesses();
            // A null list and an empty list both hide the princess image.
            var hasSleepingPrincesses = princesses != null && princesses.Count > 0;
            princessImage.SetActive(hasSleepingPrincesses);

            // The wake-up panel is shown by default. The first princess with a WakeUpTime switches
            // to the label and either counts down or shows ready, and any later princesses are not
            // checked.
            if (hasSleepingPrincesses)
            {
                princessWakeUpPanel.SetActive(true);
                princessLabelPanel.SetActive(false);
                foreach (var princess in princesses)
                {
                    if (princess.WakeUpTime != null)
                    {
                        princessWakeUpPanel.SetActive(false);
                        princessLabelPanel.SetActive(true);
                        // A positive wait starts the countdown and gives the timer
                        // CheckAndUpdateTimeIfRequired. A zero or negative wait shows ready at
                        // once.
                        var timeToWait = SleepingPrincessTimeCalculator.GetTimeToWaitAndUpdateIfRequired(princess.WakeUpTime.Value);
                        if (timeToWait.TotalSeconds > 0)
                        {
                            princessTimer.gameObject.SetActive(true);
                            princessTimer.Initialize(timeToWait, SleepingPrincessTimeCalculator.CheckAndUpdateTimeIfRequired);
                            princessTimer.StartCounting();
                            princessReady.SetActive(false);
                        }
                        else
                        {
                            SetPrincessReady();
                        }

                        break;
                    }
                }
            }
            var vault = Game.Vault.GetVault();
            // Full means the stored value equals the capacity exactly; a null vault hides the
            // icon.
            var isVaultFull = vault != null && vault.Value == Game.Vault.GetVaultCapacity();
            moneyImage.gameObject.SetActive(isVaultFull);
        }

        private void SetPrincessReady()
        {
            princessReady.SetActive(true);
            princessTimer.gameObject.SetActive(false);
        }

        void OnPrincessTimerDone(object sender, EventArgs e)
        {
            SetPrincessReady();
        }

        private void ShowAvailableAfterLevelCompleted(int level)
        {
            Ui.ShowObjectUnavailablePopup(null, level.ToString(), "UI.GameType.AvailableAfterLevelCompleted");
        }

        private void ShowChallangeInfo()
        {
            Ui.ShowAvailableAfterLevelSaved(null);
        }
    }
}
