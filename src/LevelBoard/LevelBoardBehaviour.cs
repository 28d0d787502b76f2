/*
 * When the level board starts, it resets the board mode, starts advertising and gathers the popups
 * to show in a fixed order: daily reward, defense log, new experience level, welcome offer,
 * unlocked editor object and rating question. Each check adds to _showUis only when its condition
 * holds, and most also clear the state that triggered them. The maze reward check runs first, but
 * it shows its popup directly instead of queueing it. ShowUis then links each queued entry to the
 * next one as its parent and shows only the first. When nothing is queued, it shows an
 * interstitial ad if one is available.
 */
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V3;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PlayerCustomization;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts.LevelBoard
{
    public class LevelBoardBehaviour : MonoBehaviour
    {
        public PersistentOutputDataV3 MainStoryOutputContext
        {
            get { return MainStoryProvider.PersistentContext.Output; }
        }

        public void Start()
        {
            BoardOperationInfo.Instance.BoardOperationMode = BoardOperationMode.None;

            _game = GameManager.Instance;
            _ui = UiManager.Instance;

            // A fresh list on each Start; the AddToShow methods fill it in call order, and that
            // order becomes the chain order in ShowUis.
            _showUis = new List<UiObjectWithParent>();

            _game.Advertisement.Startup();

            AddToShowRewardForBuildingAwesomeMaze();
            AddToShowDailyRewardingIfItsPossible();
            AddToShowDefenseLogIfItsPossible();
            AddToShowNewExperienceLevelIfItsPossible();
            AddToShowWelcomeOfferIfPossible();
            AddToShowEditorObjectUnlockedIfItsPossible();
            AddToShowRatingQuestionIfItsPossible();
            _game.PlayerCustomizationShop.ResetPlayerCustomizationDisplayInfoSettings();

            ShowUis();
        }

        private void AddToShowRewardForBuildingAwesomeMaze()
        {
            // All three conditions must hold; for example, with a threshold of 3, three failed
            // rival attacks qualify and two do not.
            if (MainStoryOutputContext.DailyRewardingEnabled 
                && !MainStoryOutputContext.EditorExplanation.RewardForBuildingMazeCollected
                && GameManager.Instance.DefenseStatistics.FailedAttacks >= MainStoryOutputContext.EditorExplanation.NumberOfFailedRivalAttacksNeededForReward)
            {
                // Pays 5000 coins and the red shirt, then shows the popup at once instead of
                // adding it to _showUis.
                GameManager.Instance.Store.GiveCoins(5000, ResourceItemType.Editor, "CoinsRewardForMaze");
                GameManager.Instance.PlayerCustomizationShop.GiveShopItem(PlayerCustomizationElementType.Shirt, "Red");

                UiManager.Instance.ShowRewardForBuildingMazePopup();

                // The collected flag is set in the volatile context and pushed through
                // UpdateStory; the check above reads the persistent output.
                MainStoryProvider.VolatileContext.RewardForBuildingMazeCollected = true;
                MainStoryProvider.UpdateStory(); 
            }
        }

        private void AddToShowDailyRewardingIfItsPossible()
        {
            var dailyReward = _game.DailyRewarding.GetDailyReward();

            if (dailyReward != null)
            {
                var showUi = _ui.GetUiDailyRewardingContent(dailyReward);

                _showUis.Add(new UiObjectWithParent(showUi));
            }
        }

        private void AddToShowDefenseLogIfItsPossible()
        {
            // A forced fake log is shown even when no real log can be; in that case streamsForShow
            // stays null and is passed as null.
            if (_game.DefenseLog.CanShowDefenseLog || MainStoryOutputContext.DefenseLogExplanation.ForceToShowFakeDefenseLog)
            {
                IDictionary<GameManagment.Server.PlaybackStreamItem, PlaybackStreamState> streamsForShow = null;

                if (_game.DefenseLog.CanShowDefenseLog)
                {
                    streamsForShow = _game.DefenseLog.GetStreamsForShow();
                }

                var showUi = _ui.GetUiDefenseLogContent(streamsForShow);
                _showUis.Add(new UiObjectWithParent(showUi));
            }
        }

        private void AddToShowNewExperienceLevelIfItsPossible()
        {
            // Skipped while the story forces a tap on the editor or on attack;
            // IsNewExperienceLevel then stays true, so the popup waits for a later Start.
            if (_game.Store.IsNewExperienceLevel
                && !MainStoryOutputContext.EditorExplanation.ForceToTapOnEditor
                && !MainStoryOutputContext.AttackExplanation.ForceToTapOnAttackAndPerformAttack
                )
            {
                var experience = _game.Store.GetExperience();
                var uiNewLevel = _ui.GetNewExperienceLevel(experience.Level);

                _showUis.Add(new UiObjectWithParent(uiNewLevel));
                // Cleared only after queueing, so each new level is announced once.
                _game.Store.IsNewExperienceLevel = false;
            }
        }

        private void AddToShowWelcomeOfferIfPossible()
        {
            if (_game.WelcomeOffer.CanShow())
            {
                var uiObject = _ui.GetUiWelcomeOfferContent();
                _showUis.Add(new UiObjectWithParent(uiObject));
                _game.WelcomeOffer.SetShowed();
            }
        }

        private void AddToShowEditorObjectUnlockedIfItsPossible()
        {
            if (_game.Inventory.IsNewBoardObjectUnlocked())
            {
                // The unlocked-object marker is removed whether or not the notification is
                // enabled, so when it is disabled that unlock gets no popup.
                if (MainStoryProvider.PersistentContext.Output.EditorExplanation.EditorItemUnlockedNotificationEnabled)
                {
                    var uiObject = _ui.GetEditorObjectUnlockedPopup(_game.Inventory.GetNewBoardObjectUnlocked());
                    _showUis.Add(new UiObjectWithParent(uiObject));
                }
                _game.Inventory.RemoveNewBoardObjectUnlocked();
            }
        }

        private void AddToShowRatingQuestionIfItsPossible()
        {
            if (_game.RatingApp.CanShowAppRatingQuestion())
            {
                var uiObject = _ui.GetRatingQuestionPopup();
                _showUis.Add(new UiObjectWithParent(uiObject));
                _game.RatingApp.DisableAppRatingCanShow();
            }
        }
        private void ShowUis()
        {
            UiObjectWithParent prev = null;

            // Walks the list backwards so each entry's Parent becomes the entry after it; for [A,
            // B, C], C has no parent, B.Parent is C and A.Parent is B.
            for (int i = _showUis.Count; i > 0; i--)
            {
                var showUi = _showUis[i - 1];

                if (prev != null)
                    showUi.Parent = prev.UiObject;

                prev = showUi;
            }

            if (_showUis.Count > 0)
            {
                var first = _showUis[0];
                // Only the first entry is shown directly, with its Parent, which is the second
                // entry or null when it is the only one.
                _ui.ShowUiObject(first.UiObject, first.Parent);
            }
            else if (GameManager.Instance.Advertisement.IsInterstitialAvailable())
                GameManager.Instance.Advertisement.ShowInterstitial();
        }

        /// <summary>
        /// Pairs a queued popup with the object ShowUis links to it as Parent; Parent stays null
        /// until ShowUis sets it.
        /// </summary>
        public class UiObjectWithParent
        {
            public UiObjectWithParent(IUiObject uiObject)
            {
                UiObject = uiObject;
            }

            public IUiObject UiObject
            {
                get;
                set;
            }

            public IUiObject Parent
            {
                get;
                set;
            }
        }

        private List<UiObjectWithParent> _showUis;

        private GameManager _game;
        private UiManager _ui;
    }
}
