/*
 * Tests of the game's UI manager, each run against a scene UI that SceneUi assembles. Every test
 * calls Player.StartGame, then SceneUi.Build, then opens popups or screens through the manager.
 * The tests check which objects stay active, which popup GetOpenedPopup reports, and what the
 * buttons do to the store and princess state. SceneUi.AddTapToContinue places the tap-to-continue
 * screen under the canvas, and the tests read it back through ui.TapToContinueUi.
 */
using System.Linq;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.Options;
using Passage.Assets.Scripts.UI.Question;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;

namespace Passage.Tests
{
    public class UiTests
    {
        [Fact]
        public void QuestionShowsItsPriceAndButtonAChildDialogReturnsToItAndTheButtonBuysTheChamber()
        {
            Player.StartGame();
            var ui = SceneUi.Build();
            var game = GameManager.Instance;

            // A null parent opens the question as a top-level modal. Its price, 300 gems, shows
            // both in the formatted text and on the buy button's cost label.
            ui.ShowExpandChambersPopup(null);
            var questionPopup = ui.GetOpenedPopup();
            var question = Assert.IsType<UiQuestionContentBehavior>(questionPopup.Content);
            var buy = question.GetComponentInChildren<UiButtonBehavior>();
            Assert.True(questionPopup.gameObject.activeInHierarchy);
            Assert.Equal(Texts.UI_Castle_ExpandChambersTitle, questionPopup.HeaderText.text);
            Assert.Equal(string.Format(Texts.UI_Info_ExtraPrincessChambers, 300), question.Text.text);
            Assert.Equal(Texts.UI_Buy, buy.Text.text);
            Assert.Equal("300", buy.CostLabel.text);
            Assert.True(buy.GemIcon.activeSelf);

            // The info popup opens with the question as its parent. The question's popup must hide
            // while the child is open and return when the child's close button is pressed.
            ui.ShowCannotAttachGameService(question);
            var info = ui.GetOpenedPopup();
            Assert.False(questionPopup.gameObject.activeInHierarchy);
            info.CloseButton.GetComponent<Button>().onClick.Invoke();
            Assert.True(questionPopup.gameObject.activeInHierarchy);
            Assert.Same(questionPopup, ui.GetOpenedPopup());

            // The count is read before buying so the test can expect exactly one fewer chamber
            // afterwards.
            int extraChambers = game.Princess.GetAvailableExtraChambers();
            // Granting exactly the 300-gem price means a successful purchase leaves a balance of
            // 0.
            game.Store.GiveGems(300, ResourceItemType.Shop, "gems");
            buy.Button.onClick.Invoke();
            Assert.Equal(0, game.Store.GetGemsBalance());
            Assert.Equal(extraChambers - 1, game.Princess.GetAvailableExtraChambers());
            // A completed purchase also closes the question, so no modal remains.
            Assert.False(ui.IsActive(UiObjectType.Modal));
        }

        [Fact]
        public void ANewModalReplacesTheOpenOneWhileAScreenOfAnotherTypeStaysOpen()
        {
            Player.StartGame();
            var ui = SceneUi.Build();
            var tapToContinue = SceneUi.AddTapToContinue();
            // The tap-to-continue screen is opened first, so a later modal sits beside an object
            // of another type.
            ui.ShowUiObject(ui.TapToContinueUi, null);

            ui.ShowFreeSpaceNotEnoughPopup(null);
            var infoPopup = ui.GetOpenedPopup();
            // The second modal replaces the info popup. It does not stack on top of it.
            ui.ShowExpandChambersPopup(null);

            Assert.False(infoPopup.gameObject.activeSelf);
            Assert.False(ui.IsActive(infoPopup.Content));
            Assert.IsType<UiQuestionContentBehavior>(ui.GetOpenedPopup().Content);
            Assert.True(ui.GetOpenedPopup().gameObject.activeSelf);
            Assert.True(ui.IsActive(tapToContinue));
        }

        [Fact]
        public void TheTapToContinueScreenPlacedInTheSceneServesEveryPassOrFail()
        {
            Player.StartGame();
            var ui = SceneUi.Build();
            var tapToContinue = SceneUi.AddTapToContinue();
            int continued = 0;

            // Two passes show that the same scene instance is set up and shown again each time,
            // not only once.
            for (int pass = 0; pass < 2; pass++)
            {
                // As BoardEditorLevelManagerBehavior.WaitForContinueAfterPassOrFail does.
                ui.TapToContinueUi.Setup("Level passed", () => continued++);
                ui.ShowUiObject(ui.TapToContinueUi, null);
                tapToContinue.Continue();
            }

            // One callback per pass; after the last Continue no full-screen object remains active.
            Assert.Equal(2, continued);
            Assert.False(ui.IsActive(UiObjectType.FullScreen));
        }

        [Fact]
        public void AScreenTheSceneLacksComesFromItsPrefabUnderTheCanvasOnceAndIsReused()
        {
            Player.StartGame();
            var ui = SceneUi.Build();

            // The bare scene has no loading screen, so the manager must make one from
            // loadingUiPrefab.
            var loading = (LoadingUiBehaviour)ui.ShowLoadingUi(null);
            ui.HideUiObject(loading);
            var again = ui.ShowLoadingUi(null);

            // Hiding and showing again returns the first instance, so the prefab was instantiated
            // once. That instance sits under the canvas and is not the prefab itself.
            Assert.Same(loading, again);
            Assert.NotSame(ui.loadingUiPrefab, loading.gameObject);
            Assert.Same(loading, ui.canvas.GetComponentInChildren<LoadingUiBehaviour>());
            Assert.True(loading.gameObject.activeSelf);
        }

        [Fact]
        public void ClosingAModalOverAScreenOfAnotherTypeLeavesNoModalOpen()
        {
            Player.StartGame();
            var ui = SceneUi.Build();
            var tapToContinue = SceneUi.AddTapToContinue();
            ui.ShowUiObject(ui.TapToContinueUi, null);

            // The purchase error popup takes the tap-to-continue screen as its parent. Closing the
            // popup must leave that screen open.
            ui.ShowPurchaseErrorPopup(tapToContinue);
            ui.GetOpenedPopup().Close();

            Assert.False(ui.IsActive(UiObjectType.Modal));
            Assert.True(ui.IsActive(tapToContinue));
            Assert.True(tapToContinue.gameObject.activeSelf);
        }

        [Fact]
        public void TheControllersBButtonClosesTheOpenPopupAndLeavesNoModalOpen()
        {
            Player.StartGame();
            var ui = SceneUi.Build();
            ui.ShowFreeSpaceNotEnoughPopup(null);
            var popup = ui.GetOpenedPopup();

            // The test name treats JoystickButton1 as the controller's B button. Engine.Step
            // advances a frame so the pressed key is handled.
            Engine.PressKey(KeyCode.JoystickButton1);
            Engine.Step();

            Assert.False(popup.gameObject.activeSelf);
            Assert.False(ui.IsActive(UiObjectType.Modal));
        }

        [Fact]
        public void TheNoEmptyChamberQuestionRunsItsExitActionOnlyWhenClosed()
        {
            Player.StartGame();
            var ui = SceneUi.Build();
            var game = GameManager.Instance;
            // The reward value 2 feeds the wake-up speed-up cost. Exactly that many gems are
            // granted, so confirming should spend the balance down to 0.
            var reward = new PrincessLevelPassReward(2);
            game.Store.GiveGems(game.PrincessBalance.GetPrincessWakeUpSpeedUpCost(reward.Value), ResourceItemType.Shop, "gems");
            int exited = 0, confirmed = 0;

            ui.ShowPrincessRewardNoEmptyChambersPopup(reward, () => exited++, () => confirmed++);
            var popup = ui.GetOpenedPopup();
            popup.Content.GetComponentInChildren<UiButtonBehavior>().Button.onClick.Invoke();
            // The confirm button runs only the confirm action. The exit action must wait for the
            // close button.
            Assert.Equal((1, 0), (confirmed, exited));
            popup.CloseButton.GetComponent<Button>().onClick.Invoke();

            Assert.Equal((1, 1), (confirmed, exited));
            Assert.Equal(0, game.Store.GetGemsBalance());
        }

        [Fact]
        public void TheTappedTabShowsTheActiveSpriteAndTheOtherTabTheInactiveOne()
        {
            Player.StartGame();
            var ui = SceneUi.Build();
            // The options popup content comes from a prefab made here and assigned before
            // ShowOptionsUi is called.
            ui.UiOptionsContentPrefab = Prefabs.Make<UiOptionsContentBehaviour>("Options").gameObject;

            ui.ShowOptionsUi(null);
            var tabs = ui.GetOpenedPopup().TabList.Cast<UiPopupTabBehavior>().ToList();
            foreach (var tab in tabs)
            {
                // Each tab gets its own new sprite objects, so Assert.Same can tell the active
                // sprite from the inactive one.
                tab.ActiveTabSprite = Sprite.Create(null, new Rect(), Vector2.zero);
                tab.UnactiveTabSprite = Sprite.Create(null, new Rect(), Vector2.zero);
            }
            tabs[1].Button.onClick.Invoke();

            Assert.Same(tabs[1].ActiveTabSprite, tabs[1].Image.sprite);
            Assert.Same(tabs[0].UnactiveTabSprite, tabs[0].Image.sprite);
        }

        [Fact]
        public void AScreenShownOverAModalParentLeavesItOpenWhenAskedNotToHideIt()
        {
            Player.StartGame();
            var ui = SceneUi.Build();
            SceneUi.AddTapToContinue();
            ui.ShowFreeSpaceNotEnoughPopup(null);
            var infoPopup = ui.GetOpenedPopup();

            // Passing false asks the manager to keep the modal parent visible. The parent it
            // records is the popup's Content, not the popup object.
            ui.ShowUiObjectWithParentOfType(ui.TapToContinueUi, UiObjectType.Modal, false);

            Assert.True(infoPopup.gameObject.activeSelf);
            Assert.True(ui.IsActive(infoPopup.Content));
            Assert.Same(infoPopup.Content, ui.TapToContinueUi.Parent);
        }

        /// <summary>
        /// A scene's UI as its scene file holds it: a sound controller, and a UiManager on the root
        /// canvas whose loading screen comes from its prefab.
        /// </summary>
        private static class SceneUi
        {
            /// <summary>
            /// A sound controller is created first, then the UI manager. One engine step runs
            /// before the manager is returned, so the tests start from a scene that has already
            /// stepped once.
            /// </summary>
            public static UiManager Build()
            {
                Scenes.SoundController();
                var ui = Scenes.Ui();
                Engine.Step();
                return ui;
            }

            /// <summary>
            /// The tap-to-continue screen as the editor's scene holds it, under the root canvas.
            /// </summary>
            public static TapToContinueUiBehavior AddTapToContinue()
            {
                // The screen is a child named TapToContinue under the manager's canvas, so the
                // canvas must exist, which Build ensures.
                var screen = Scenes.Child<TapToContinueUiBehavior>(UiManager.Instance.canvas.gameObject, "TapToContinue");
                // The screen's Message text is a separate child object and is wired by hand.
                screen.Message = Scenes.Child<Text>(screen.gameObject, "Message");
                return screen;
            }
        }
    }
}
