/*
 * Drives the board editor end to end as xUnit tests. Each test starts a new player, builds the
 * editor scene's objects in code when the scene loads, and then steps the engine frame by frame.
 * The helpers act as the player's taps: catalogue builds, deselection, selling and test passes.
 * The tests read board objects from the editor's matrix and check the coin balance, the saved
 * played and edit copies of the player level, and the popup left open. OpenEditor has to come
 * first in each test, because it starts the game, begins error collection and registers the scene
 * builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardEditor;
using Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors;
using Passage.Assets.Scripts.PassageBoard.BoardEditor.UI;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.PassageBoard.Wall.TileModel;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.EditorMenu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;

namespace Passage.Tests
{
    public class EditorTests
    {
        private static GameManager Game
        {
            get { return GameManager.Instance; }
        }

        private static BoardEditorBehvior Editor
        {
            // Looked up on every access rather than cached, so after LoadEditor reopens the scene
            // the tests reach the editor of the latest load, not one from an earlier load.
            get { return UnityEngine.Object.FindObjectOfType<BoardEditorBehvior>(); }
        }

        /// <summary>
        /// A new player starts the game and opens the editor (as GoToEditorAction does); the
        /// editor scene's objects are built here as its scene file would hold them. Returns the
        /// errors logged from then on.
        /// </summary>
        private static List<string> OpenEditor(int coins = 0, Action before = null)
        {
            Player.StartGame();
            // Collection begins after StartGame, so only errors from opening the editor onward
            // land in the returned list, which each test asserts is empty.
            var errors = Scenes.LogErrors();
            // With the default of 0, no coins are given, and a negative count is skipped too;
            // tests that expect a balance of 0 or 50 rely on this.
            if (coins > 0)
            {
                Game.Store.GiveCoins(coins, ResourceItemType.Shop, "coins");
            }

            if (before != null)
            {
                // Runs before the scene builder is registered and the editor loads, so a caller
                // can seed saved levels for the editor to open, as
                // TheEditorOpensTheEditCopyBeforeThePlayedCopy does.
                before();
            }

            // Registered before LoadEditor so that EditorScene.Build runs once the editor scene
            // has loaded; without it, the scene would have none of the editor's objects.
            Scenes.WhenLoaded(NavigationManager.EditorSceneName, EditorScene.Build);
            Game.Navigation.LoadEditor();
            // Three frames let the load and the objects' start-up run before the caller reads the
            // board.
            Engine.Step(3);
            return errors;
        }

        private static IEnumerable<IBoardObject> BoardObjects(BoardObjectTypeId typeId)
        {
            // Flattens every object of each matrix element and keeps those of the given type; the
            // query is deferred, so each Count or Single reads the board as it is at that moment.
            return Editor.Matrix.Elements.SelectMany(x => x.Value.GetAllObjects()).Where(x => x.TypeId == typeId);
        }

        /// <summary>
        /// Taps the catalogue item of the given name, as the player does to build it.
        /// </summary>
        private static void TapCatalogueItem(string name)
        {
            // Single throws unless exactly one catalogue panel carries the name, so a missing or
            // duplicated item fails the test at once.
            UnityEngine.Object.FindObjectsOfType<ObjectPanelBehavior>()
                .Single(x => x.InventoryBoardObjectType.Name == name).OnBuildClicked();
        }

        /// <summary>
        /// Taps beside the selected object: the selection is closed, which settles its price.
        /// </summary>
        private static void Deselect()
        {
            // Closing the selection is where the price is taken: the build test sees 1000 coins
            // before this call and 900 after it.
            Editor.DisableAndRevertIfErrorEditMode();
            // One frame lets the closed selection's frame work run before the next tap.
            Engine.Step();
        }

        /// <summary>
        /// The menu's test button, then the passes the approval needs: the player reaches the
        /// exit each time and the board is rebuilt after the pass pause.
        /// </summary>
        private static void PassTheTestRun()
        {
            // Test mode is entered before any pass is raised;
            // AFailedTestRunStartsTheCountOfPassesAgainAndSavesNothing keeps the same order.
            UiManager.Instance.EditorMenuUi.SwitchToTest();
            // Raises as many passes as the approval manager's constant asks for, so the loop
            // follows that constant rather than a fixed count.
            for (int pass = 0; pass < BoardEditorLevelApprovalManager.RequiredPassCount; pass++)
            {
                BoardStateEventAggregator.Instance.RaiseLevelPassBegin();
                // Forty frames per pass cover the pass pause and the board rebuild before the next
                // pass begins.
                Engine.Step(40);
            }
        }

        [Fact]
        public void ANewPlayerOpensTheEditorOnTheEmptyStartingLevel()
        {
            var errors = OpenEditor();

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            // The starting level's floor spans x and y from -1 to 1, the layout that
            // StartingLevelWithKeyAt writes: 3 x 3 = 9 fields.
            Assert.Equal(9, BoardObjects(BoardObjectTypeId.Field).Count());
            Assert.Equal(new Int32Vector2(1, 1), BW.WorldPositionToBoardPosition(BoardObjects(BoardObjectTypeId.Exit).Single().Position));
            Assert.Equal(new Int32Vector2(0, 0), BW.WorldPositionToBoardPosition(PlayerBoardObjectBehavior.Current.Position));
            Assert.Equal(BoardOperationMode.Edit, BoardOperationInfo.Instance.BoardOperationMode);
        }

        [Fact]
        public void BuildingAnObjectPlacesItOnTheBoardAndTakesItsPriceWhenDeselected()
        {
            var errors = OpenEditor(coins: 1000);
            // Counted before the build, so the later check is relative to whatever the starting
            // level already holds.
            var objects = BoardEditorInfo.Instance.ObjectsCount;

            TapCatalogueItem("key");
            // Read while the key is still selected: no price has been taken yet, so this stays at
            // 1000.
            var coinsWhileSelected = Game.Store.GetCoinsBalance();
            Deselect();
            // The edit copy is compared and written on worker threads; the editor polls each frame.
            for (int frame = 0; frame < 3000 && Game.Level.GetOfflineEditLevel(CommonConstant.PlayerLevel) == null; frame++)
            {
                Engine.Step();
            }

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Single(BoardObjects(BoardObjectTypeId.Key));
            Assert.Equal(objects + 1, BoardEditorInfo.Instance.ObjectsCount);
            Assert.Equal(1000, coinsWhileSelected);
            // The key's price is 100, so 1000 - 100 = 900 once it is deselected.
            Assert.Equal(900, Game.Store.GetCoinsBalance());
            // The edit copy written by the worker threads holds the new key as well.
            Assert.Single(Game.Level.GetOfflineEditLevel(CommonConstant.PlayerLevel).Level.LevelDefinition.KeyLevelObjects);
        }

        /// <summary>The player taps the selected object's sell button and confirms.</summary>
        private static void Sell(IBoardObject boardObject)
        {
            Editor.EnableEditMode(boardObject);
            // Opens the confirmation popup whose button the next line clicks.
            Editor.boardObjectInEditModePanelBehavior.RemoveObject();
            // GetComponentInChildren returns the first UiButtonBehavior under the popup's content,
            // which these tests use as the confirm button.
            UiManager.Instance.GetOpenedPopup().Content.GetComponentInChildren<UiButtonBehavior>().Button.onClick.Invoke();
            // One frame for the removal to settle before the caller reads the board.
            Engine.Step();
        }

        [Fact]
        public void SellingAnObjectGivesItsPriceBackAndTakesItOffTheBoard()
        {
            var errors = OpenEditor(coins: 1000);
            var objects = BoardEditorInfo.Instance.ObjectsCount;
            TapCatalogueItem("spikes");
            Deselect();

            // Spikes are upgradable; a fresh one had no upgrade, so only its price comes back.
            Sell(BoardObjects(BoardObjectTypeId.Spikes).Single());

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Empty(BoardObjects(BoardObjectTypeId.Spikes));
            Assert.Equal(objects, BoardEditorInfo.Instance.ObjectsCount);
            // Built for 100 and sold back for 100, so the balance returns to 1000.
            Assert.Equal(1000, Game.Store.GetCoinsBalance());
        }

        [Fact]
        public void ANewObjectIsOfferedTheCataloguesFirstUpgradeAndSellsWithTheUpgradeItHad()
        {
            var errors = OpenEditor(coins: 1000);
            TapCatalogueItem("spikes");
            Deselect();
            var spikes = BoardObjects(BoardObjectTypeId.Spikes).Single();

            Editor.EnableEditMode(spikes);
            Editor.boardObjectInEditModePanelBehavior.UpgradeObject();
            var offer = (UiUpgradeObjectContentBehaviour)UiManager.Instance.GetOpenedPopup().Content;
            // Both texts are read from the offer popup before its button is clicked, while they
            // still show the first tier.
            var price = offer.Coins.text;
            var time = offer.Time.text;
            // Accepting the offer pays for the upgrade: 1000 - 100 for the spikes - 200 for the
            // upgrade = 700.
            offer.GetComponentInChildren<UiButtonBehavior>().Button.onClick.Invoke();
            var coinsAfterUpgrade = Game.Store.GetCoinsBalance();
            Deselect();
            // The upgrade under way counts as paid: 100 for the spikes and 200 for the upgrade.
            Sell(spikes);

            // The catalogue's tiers for spikes: 200 coins and 10 minutes, then 400 coins and an hour.
            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal("200", price);
            Assert.Equal("00:10:00", time);
            Assert.Equal(700, coinsAfterUpgrade);
            // Selling refunds 100 + 200 = 300, which brings 700 back to 1000.
            Assert.Equal(1000, Game.Store.GetCoinsBalance());
        }

        [Fact]
        public void TheUpgradeButtonShowsForAnUpgradableObjectOnly()
        {
            var errors = OpenEditor(coins: 1000);
            TapCatalogueItem("spikes");
            Deselect();
            TapCatalogueItem("key");
            Deselect();
            // A single button reference is read for both selections, because one upgrade panel
            // serves every selected object.
            var upgradeButton = Editor.boardObjectInEditModePanelBehavior.UpgradeBoardObjectBehavior.UpgradeButton;

            Editor.EnableEditMode(BoardObjects(BoardObjectTypeId.Spikes).Single());
            // Read while the spikes are selected, before the key's selection replaces them.
            var shownForSpikes = upgradeButton.activeSelf;
            Deselect();
            Editor.EnableEditMode(BoardObjects(BoardObjectTypeId.Key).Single());

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.True(shownForSpikes);
            Assert.False(upgradeButton.activeSelf);
        }

        [Fact]
        public void ATapOnAnObjectInThePreviewDoesNotSelectItBackInTheEditor()
        {
            var errors = OpenEditor(coins: 1000);
            TapCatalogueItem("key");
            Deselect();
            var keyPosition = BoardObjects(BoardObjectTypeId.Key).Single().Position;

            // Switches to the preview, where the board is played rather than edited.
            UiManager.Instance.EditorMenuUi.SwitchToTestView();
            Engine.Step();
            // Goes from world to viewport to screen pixels, so the touch lands where the camera
            // shows the key.
            Vector2 onTheKey = Camera.main.ViewportToScreenPoint(Camera.main.WorldToViewportPoint(keyPosition));
            // Finger down and finger up on the same point in separate frames make a tap.
            TouchKit.touchBegan(0, onTheKey);
            Engine.Step();
            TouchKit.touchEnded(0, onTheKey);
            Engine.Step(2);
            // Returns to the editor as the preview's back action does, with null as its argument.
            new GoBackToEditorAction().Execute(null);
            Engine.Step(2);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            // The tap made in the preview must leave nothing selected once the editor is back.
            Assert.False(Editor.BoardObjectInEditModeExists());
        }

        [Fact]
        public void FloorIsPaintedBesideTheNewMazeUpToTheCastlesBoardSize()
        {
            var errors = OpenEditor();
            var fields = BoardEditorInfo.Instance.FieldsCount;

            // (2, 0) lies just right of (1, 0), the edge cell of the starting floor.
            var painted = Editor.CreateField(new Int32Vector2(2, 0));

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.True(painted);
            Assert.Equal(fields + 1, BoardEditorInfo.Instance.FieldsCount);
            // The new floor makes 9 + 1 = 10 fields, and a capacity of at least 12 keeps that
            // within the limit.
            Assert.True(Game.Attribute.GetMaxFieldCapacity() >= 12);
        }

        [Fact]
        public void AnObjectPastTheCastlesLimitIsRefusedWithThePopupToTheCastle()
        {
            var errors = OpenEditor(coins: 5000);
            var capacity = Game.Attribute.GetMaxObjectsCapacity();
            // Keys are built one at a time until the object count reaches the capacity; 5000 coins
            // at 100 each pays for up to 50 keys.
            while (BoardEditorInfo.Instance.ObjectsCount < capacity)
            {
                TapCatalogueItem("key");
                Deselect();
            }
            var keys = BoardObjects(BoardObjectTypeId.Key).Count();
            var coins = Game.Store.GetCoinsBalance();

            // One key past the limit: the build is refused, so the key count, the object count and
            // the balance stay as read just above.
            TapCatalogueItem("key");
            Deselect();

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.True(keys > 0);
            Assert.Equal(keys, BoardObjects(BoardObjectTypeId.Key).Count());
            Assert.Equal(capacity, BoardEditorInfo.Instance.ObjectsCount);
            Assert.Equal(coins, Game.Store.GetCoinsBalance());
            // The refusal shows an info popup instead of taking coins.
            Assert.IsType<UiInfoContentBehavior>(UiManager.Instance.GetOpenedPopup().Content);
        }

        [Fact]
        public void ALevelThatPassedItsTestRunIsSavedAndOpensAgainAsSaved()
        {
            var errors = OpenEditor(coins: 1000);
            TapCatalogueItem("key");
            Deselect();

            // Passes the test run on a level that now holds the new key.
            PassTheTestRun();

            var played = Game.Level.GetOfflineLevel(CommonConstant.PlayerLevel);
            var edited = Game.Level.GetOfflineEditLevel(CommonConstant.PlayerLevel);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.True(BoardEditorLevelApprovalManager.Instance.LevelApproved);
            Assert.True(played.Level.LevelDefinition.KeyLevelObjects.Single().IsApproved);
            // LevelComplexInfo is the level the editor just tested; comparing the serialized text
            // checks that the played and edit copies both hold exactly that level.
            var tested = Editor.GetComponent<BoardEditorLevelManagerBehavior>().LevelComplexInfo;
            Assert.Equal(Game.Serializer.Serialize(tested.Level), Game.Serializer.Serialize(played.Level));
            Assert.Equal(Game.Serializer.Serialize(tested.Level), Game.Serializer.Serialize(edited.Level));
            Assert.IsType<UiLevelApprovedContentBehavior>(UiManager.Instance.GetOpenedPopup().Content);
            // After approval, the server's stored profile JSON holds the player level as its
            // online level.
            Assert.Contains("\"onlineLevel\":{\"LevelId\":\"PlayerLevel\"", BrainCloud.BrainCloudServer.Instance.GetProfileJson(Game.Server.Data.ProfileId));

            // Reopening the editor loads the saved level, and the key has to stand where the
            // played copy recorded it.
            Game.Navigation.LoadEditor();
            Engine.Step(3);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(played.Level.LevelDefinition.KeyLevelObjects.Single().Position,
                BW.WorldPositionToBoardPosition(BoardObjects(BoardObjectTypeId.Key).Single().Position));
        }

        [Fact]
        public void AnApprovedObjectSellsAtTheMercantileRateOfItsPrice()
        {
            var errors = OpenEditor(coins: 1000);
            TapCatalogueItem("key");
            Deselect();
            PassTheTestRun();
            // Closes the level-approved popup so that GetOpenedPopup below returns the sell
            // confirmation.
            UiManager.Instance.GetOpenedPopup().Close();
            var coins = Game.Store.GetCoinsBalance();

            Editor.EnableEditMode(BoardObjects(BoardObjectTypeId.Key).Single());
            Editor.boardObjectInEditModePanelBehavior.RemoveObject();
            UiManager.Instance.GetOpenedPopup().Content.GetComponentInChildren<UiButtonBehavior>().Button.onClick.Invoke();

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            // An approved key sells for its price of 100 times the mercantile rate, and the int
            // cast truncates: a rate of 0.33 would give 33 coins.
            Assert.Equal(coins + (int)(100 * Game.Attribute.GetMercantileRate()), Game.Store.GetCoinsBalance());
            Assert.Empty(BoardObjects(BoardObjectTypeId.Key));
        }

        [Fact]
        public void LeavingWithUntestedChangesAsksToTestThemAndKeepsTheEditCopy()
        {
            var errors = OpenEditor(coins: 1000);
            TapCatalogueItem("key");
            Deselect();

            // Leaving with an untested change keeps the editor scene open and shows an info popup.
            UiManager.Instance.EditorMenuUi.GoToHome();

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(NavigationManager.EditorSceneName, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.IsType<UiInfoContentBehavior>(UiManager.Instance.GetOpenedPopup().Content);
            Assert.Single(Game.Level.GetOfflineEditLevel(CommonConstant.PlayerLevel).Level.LevelDefinition.KeyLevelObjects);
            // There is no played copy, because nothing was approved.
            Assert.Null(Game.Level.GetOfflineLevel(CommonConstant.PlayerLevel));
        }

        [Fact]
        public void WithoutCoinsForItsPriceAnObjectIsNotBuiltAndThePlayerIsTold()
        {
            // 50 coins is below the key's price of 100.
            var errors = OpenEditor(coins: 50);

            TapCatalogueItem("key");
            Deselect();

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Empty(BoardObjects(BoardObjectTypeId.Key));
            Assert.Equal(50, Game.Store.GetCoinsBalance());
            Assert.IsType<UiInfoContentBehavior>(UiManager.Instance.GetOpenedPopup().Content);
        }

        [Fact]
        public void AFreeObjectCostsNothingAndSellingItBeforeApprovalGivesTheFreeItemBack()
        {
            var errors = OpenEditor();
            // The free item is granted after StartGame, so it belongs to this player.
            Game.Inventory.AddFreeObject("key");

            TapCatalogueItem("key");
            Deselect();
            // Building the key uses up the free item, so this reads false.
            var freeAfterBuild = Game.Inventory.CheckIsFreeObject("key");
            var key = BoardObjects(BoardObjectTypeId.Key).Single();
            Editor.EnableEditMode(key);
            Editor.boardObjectInEditModePanelBehavior.RemoveObject();
            UiManager.Instance.GetOpenedPopup().Content.GetComponentInChildren<UiButtonBehavior>().Button.onClick.Invoke();

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.True(key.IsFree);
            Assert.False(freeAfterBuild);
            Assert.True(Game.Inventory.CheckIsFreeObject("key"));
            Assert.Empty(BoardObjects(BoardObjectTypeId.Key));
            // No coins were given and the free key cost none, so the balance stays at 0.
            Assert.Equal(0, Game.Store.GetCoinsBalance());
        }

        [Fact]
        public void TheEditorOpensTheEditCopyBeforeThePlayedCopy()
        {
            // Two copies share one level id but put the key in different cells, so the board shows
            // which copy was opened.
            var played = new LevelComplexInfo { LevelId = CommonConstant.PlayerLevel };
            var edit = new LevelComplexInfo { LevelId = CommonConstant.PlayerLevel };
            played.Level.LevelDefinition = StartingLevelWithKeyAt(new Int32Vector2(1, 0));
            edit.Level.LevelDefinition = StartingLevelWithKeyAt(new Int32Vector2(0, 1));

            // Only the played copy is saved before the editor first opens, so the first open shows
            // its key at (1, 0).
            var errors = OpenEditor(before: () => Game.Level.SaveOfflineLevel(played));
            var keyFromPlayed = BoardObjects(BoardObjectTypeId.Key).Single().Position;
            // The edit copy is saved afterwards, and the reopened editor has to show its key at
            // (0, 1).
            Game.Level.SaveOfflineEditLevel(edit);
            Game.Navigation.LoadEditor();
            Engine.Step(3);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(new Int32Vector2(1, 0), BW.WorldPositionToBoardPosition(keyFromPlayed));
            Assert.Equal(new Int32Vector2(0, 1), BW.WorldPositionToBoardPosition(BoardObjects(BoardObjectTypeId.Key).Single().Position));
        }

        [Fact]
        public void AFailedTestRunStartsTheCountOfPassesAgainAndSavesNothing()
        {
            var errors = OpenEditor();

            // Opens like PassTheTestRun, but a failure is raised after the first pass.
            UiManager.Instance.EditorMenuUi.SwitchToTest();
            BoardStateEventAggregator.Instance.RaiseLevelPassBegin();
            Engine.Step(40);
            // The failure starts the pass count again; 60 frames let the fail pause and the
            // rebuild finish.
            BoardStateEventAggregator.Instance.RaisePlayerFailedToPass(false);
            Engine.Step(60);
            BoardStateEventAggregator.Instance.RaiseLevelPassBegin();
            Engine.Step(40);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            // Only the pass after the failure counts, giving a count of 1, no approval and no
            // saved played copy.
            Assert.Equal(1, BoardEditorLevelApprovalManager.Instance.LevelPassCount);
            Assert.False(BoardEditorLevelApprovalManager.Instance.LevelApproved);
            Assert.Null(Game.Level.GetOfflineLevel(CommonConstant.PlayerLevel));
        }

        /// <summary>
        /// The empty starting level (3 x 3 floor, player at (0, 0), exit at (1, 1)) with a key.
        /// </summary>
        private static LevelDefinitionV1 StartingLevelWithKeyAt(Int32Vector2 position)
        {
            var fields = new List<FieldLevelObject>();
            // x and y each run over -1, 0 and 1, which gives 9 cells around the player's (0, 0);
            // the exit cell (1, 1) is one of them.
            for (int x = -1; x <= 1; x++)
                for (int y = -1; y <= 1; y++)
                    fields.Add(new FieldLevelObject { Position = new Int32Vector2(x, y) });
            return new LevelDefinitionV1
            {
                FieldLevelObjects = fields.ToArray(),
                PlayerLevelObject = new PlayerLevelObject { Position = Int32Vector2.Zero, FacingDirection = Int32Vector2.Down },
                ExitLevelObjects = new[] { new ExitLevelObject { Position = Int32Vector2.One } },
                KeyLevelObjects = new[] { new KeyLevelObject { Position = position } }
            };
        }

        /// <summary>
        /// The editor scene: camera, UI (menu, edit panel, soar label, popups), the board and the
        /// editor object with its behaviours.
        /// </summary>
        private static class EditorScene
        {
            public static void Build()
            {
                // Camera, then UI, then the board; the editor object comes after them so that its
                // fields can point at all three.
                Scenes.BoardCamera();
                var ui = BuildUi();
                var builder = Scenes.Board();
                // The wall builder is read from the board builder's object and handed on to the
                // edit panel.
                var walls = builder.GetComponent<WallBuilderBehavior>();

                // The soar label and the edit panel live on the UI canvas.
                var uiPanel = Scenes.Child(ui.canvas.gameObject, "EditorUiPanel");
                var soar = Scenes.Child(uiPanel, "Soar");
                soar.AddComponent<Animator>();
                // One soar label is shared by the editor, the remove behaviour and the upgrade
                // panel.
                var soarBehavior = soar.AddComponent<ObjectSoarValueBehavior>();
                soarBehavior.ValueText = Scenes.Child<Text>(soar, "Value");

                // All editor behaviours sit on one object, so GetComponent on the editor reaches
                // any of them, as the approval test does for the level manager.
                var editor = new GameObject("BoardEditor");
                var editorBehavior = editor.AddComponent<BoardEditorBehvior>();
                editor.AddComponent<RouteEditorBehavior>();
                editor.AddComponent<EditIconBehavior>();
                var create = editor.AddComponent<BoardEditorCreateObjectBehavior>();
                var remove = editor.AddComponent<BoardEditorRemoveObjectBehavior>();
                var levelManager = editor.AddComponent<BoardEditorLevelManagerBehavior>();
                levelManager.BoardBuilderBehavior = builder;

                // The panel is built before the editor and the remove behaviour are wired, since
                // both hold it.
                var panel = BuildEditPanel(uiPanel, soarBehavior, walls, create, remove);
                editorBehavior.boardBuilderBehavior = builder;
                editorBehavior.ObjectSoarValueBehavior = soarBehavior;
                editorBehavior.UIPanel = uiPanel;
                editorBehavior.boardObjectInEditModePanelBehavior = panel;
                // The remove behaviour gets the panel's game object rather than its behaviour, and
                // the same UI panel, soar label and level manager as the editor.
                remove.ObjectEditorPanel = panel.gameObject;
                remove.UiPanel = uiPanel;
                remove.ObjectSoarValueBehavior = soarBehavior;
                remove.BoardEditorLevelManagerBehavior = levelManager;

                // The pass-or-fail pause sits on its own object, and no field here refers to it.
                new GameObject("LevelPassOrFailPause").AddComponent<LevelPassOrFailPause>();
            }

            private static UiManager BuildUi()
            {
                var ui = Scenes.Ui(loadingScreenInScene: true);
            // The upgrade offer popup's content, which the upgrade test reads through its Coins
            // and Time texts.
            ui.UiUpgradeObjectContentPrefab = Prefabs.Make<UiUpgradeObjectContentBehaviour>("UpgradeObject").gameObject;
            ui.spikesEditorConfigUIPrefab = Prefabs.Make<SpikesBoardObjectEditorBehavior>("SpikesConfig").gameObject;

                // The menu is a prefab that the editor instantiates once the board is built.
                var menuPrefab = Engine.CreatePrefab("EditorMenu");
                var menu = menuPrefab.AddComponent<EditorMenuUiBehaviour>();
                ui.editorMenuUiPrefab = menuPrefab;
                menu.approveLevelButon = Scenes.Child<Button>(menu.gameObject, "Approve");
                menu.exitButton = Scenes.Child<Button>(menu.gameObject, "Exit");
                // One catalogue item prefab serves both the object list and the field list.
                var itemPrefab = Engine.CreatePrefab("CatalogueItem");
                itemPrefab.AddComponent<RectTransform>();
                var item = itemPrefab.AddComponent<ObjectPanelBehavior>();
                item.Image = Scenes.Child<Image>(itemPrefab, "Image");
                item.Background = Scenes.Child<Image>(itemPrefab, "Background");
                item.SelectedImage = Scenes.Child(itemPrefab, "Selected");
                item.PricePanel = Scenes.Child(itemPrefab, "PricePanel");
                item.FreePanel = Scenes.Child(itemPrefab, "FreePanel");
                item.Price = Scenes.Child<Text>(itemPrefab, "Price");
                item.NewImage = Scenes.Child(itemPrefab, "New");
                // Both lists are children of the menu prefab, so every instance of the menu
                // carries them.
                var objects = Scenes.Child(menu.gameObject, "Objects");
                objects.AddComponent<RectTransform>();
                var objectList = objects.AddComponent<ObjectListPanelBehavior>();
                objectList.itemPrefab = itemPrefab;
                objectList.ScrollPanel = Scenes.Child<RectTransform>(menu.gameObject, "ObjectsScroll");
                var fields = Scenes.Child(menu.gameObject, "Fields");
                fields.AddComponent<RectTransform>();
                var fieldList = fields.AddComponent<FieldsListPanelBehavior>();
                fieldList.itemPrefab = itemPrefab;
                fieldList.material = Scenes.NewMaterial();
                fieldList.wallSprite = Scenes.NewSprite();
                return ui;
            }

            private static BoardObjectInEditModePanelBehavior BuildEditPanel(GameObject uiPanel, ObjectSoarValueBehavior soar,
                WallBuilderBehavior walls, BoardEditorCreateObjectBehavior create, BoardEditorRemoveObjectBehavior remove)
            {
                // Each button of the edit panel is a named child game object.
                var panelObject = Scenes.Child(uiPanel, "EditPanel");
                panelObject.AddComponent<RectTransform>();
                var panel = panelObject.AddComponent<BoardObjectInEditModePanelBehavior>();
                panel.Arrows = Scenes.Child(panelObject, "Arrows");
                panel.ArrowAnimator = panel.Arrows.AddComponent<Animator>();
                panel.RemoveButton = Scenes.Child(panelObject, "Remove");
                panel.UpgradeButton = Scenes.Child(panelObject, "Upgrade");
                panel.RotateButton = Scenes.Child(panelObject, "Rotate");
                panel.RouteEditorButton = Scenes.Child(panelObject, "Route");
                panel.RouteEditorButton.AddComponent<Image>();
                panel.EditRouteEndButton = Scenes.Child(panelObject, "RouteEnd");
                panel.RouteClearButton = Scenes.Child(panelObject, "RouteClear");
                panel.WallBuilderBehavior = walls;
                panel.BoardEditorCreateObjectBehavior = create;
                panel.BoardEditorRemoveObjectBehavior = remove;

                // TheUpgradeButtonShowsForAnUpgradableObjectOnly reads this panel's own
                // UpgradeButton, not panel.UpgradeButton above.
                var upgradeObject = Scenes.Child(panelObject, "UpgradePanel");
                upgradeObject.AddComponent<Animator>();
                var upgrade = upgradeObject.AddComponent<UpgradeBoardObjectEditorBehavior>();
                upgrade.UpgradeButton = Scenes.Child(upgradeObject, "UpgradeButton");
                upgrade.UpgradeLevelImage = Scenes.Child<Image>(upgradeObject, "Level");
                upgrade.UpgradeLevelNextImage = Scenes.Child<Image>(upgradeObject, "NextLevel");
                upgrade.LastUpgradeInfo = Scenes.Child(upgradeObject, "LastUpgrade");
                upgrade.LastUpgradeLevelImage = Scenes.Child<Image>(upgrade.LastUpgradeInfo, "Level");
                var timePanel = Scenes.Child(upgradeObject, "Time");
                // Shows an upgrade's time and price, with separate texts and panels for coins and
                // gems.
                var time = timePanel.AddComponent<ObjectUpgradeBehavior>();
                time.Time = Scenes.Child<Text>(timePanel, "Time");
                time.Hardcoins = Scenes.Child<Text>(timePanel, "Gems");
                time.Softcoins = Scenes.Child<Text>(timePanel, "Coins");
                time.HardCoinsPanel = Scenes.Child(timePanel, "GemsPanel");
                time.SoftCoinsPanel = Scenes.Child(timePanel, "CoinsPanel");
                upgrade.UpgradeTimePanel = time;
                // Ten sprites, one for each index from 0 to 9.
                upgrade.DigitSprites = Enumerable.Range(0, 10).Select(i => Scenes.NewSprite()).ToList();
                upgrade.ObjectSoarValueBehavior = soar;
                panel.UpgradeBoardObjectBehavior = upgrade;
                return panel;
            }
        }
    }
}
