using System;
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardBuilding;
using Passage.Assets.Scripts.PassageBoard.BoardEditor;
using Passage.Assets.Scripts.PassageBoard.BoardEditor.UI;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling;
using Passage.Assets.Scripts.PassageBoard.CameraWork;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.PassageBoard.Wall.TileModel;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.EditorMenu;
using Passage.Assets.Scripts.UI.Question;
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
            var errors = new List<string>();
            Application.logMessageReceived += (message, stackTrace, type) =>
            {
                if (type == LogType.Exception || type == LogType.Error) errors.Add(message + "\n" + stackTrace);
            };
            if (coins > 0)
            {
                Game.Store.GiveCoins(coins, ResourceItemType.Shop, "coins");
            }

            if (before != null)
            {
                before();
            }

            var previousBuilder = Engine.SceneBuilder;
            Engine.SceneBuilder = name =>
            {
                if (name == NavigationManager.EditorSceneName) EditorScene.Build();
                else if (previousBuilder != null) previousBuilder(name);
            };
            Game.Navigation.LoadEditor();
            Engine.Step(3);
            return errors;
        }

        private static IEnumerable<IBoardObject> BoardObjects(BoardObjectTypeId typeId)
        {
            return Editor.Matrix.Elements.SelectMany(x => x.Value.GetAllObjects()).Where(x => x.TypeId == typeId);
        }

        /// <summary>
        /// Taps the catalogue item of the given name, as the player does to build it.
        /// </summary>
        private static void TapCatalogueItem(string name)
        {
            UnityEngine.Object.FindObjectsOfType<ObjectPanelBehavior>()
                .Single(x => x.InventoryBoardObjectType.Name == name).OnBuildClicked();
        }

        /// <summary>
        /// Taps beside the selected object: the selection is closed, which settles its price.
        /// </summary>
        private static void Deselect()
        {
            Editor.DisableAndRevertIfErrorEditMode();
            Engine.Step();
        }

        /// <summary>
        /// The menu's test button, then the passes the approval needs: the player reaches the
        /// exit each time and the board is rebuilt after the pass pause.
        /// </summary>
        private static void PassTheTestRun()
        {
            UiManager.Instance.EditorMenuUi.SwitchToTest();
            for (int pass = 0; pass < BoardEditorLevelApprovalManager.RequiredPassCount; pass++)
            {
                BoardStateEventAggregator.Instance.RaiseLevelPassBegin();
                Engine.Step(40);
            }
        }

        [Fact]
        public void ANewPlayerOpensTheEditorOnTheEmptyStartingLevel()
        {
            var errors = OpenEditor();

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(9, BoardObjects(BoardObjectTypeId.Field).Count());
            Assert.Equal(new Int32Vector2(1, 1), BW.WorldPositionToBoardPosition(BoardObjects(BoardObjectTypeId.Exit).Single().Position));
            Assert.Equal(new Int32Vector2(0, 0), BW.WorldPositionToBoardPosition(PlayerBoardObjectBehavior.Current.Position));
            Assert.Equal(BoardOperationMode.Edit, BoardOperationInfo.Instance.BoardOperationMode);
        }

        [Fact]
        public void BuildingAnObjectPlacesItOnTheBoardAndTakesItsPriceWhenDeselected()
        {
            var errors = OpenEditor(coins: 1000);
            var objects = BoardEditorInfo.Instance.ObjectsCount;

            TapCatalogueItem("key");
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
            Assert.Equal(900, Game.Store.GetCoinsBalance());
            Assert.Single(Game.Level.GetOfflineEditLevel(CommonConstant.PlayerLevel).Level.LevelDefinition.KeyLevelObjects);
        }

        [Fact]
        public void SellingAnObjectGivesItsPriceBackAndTakesItOffTheBoard()
        {
            var errors = OpenEditor(coins: 1000);
            var objects = BoardEditorInfo.Instance.ObjectsCount;
            TapCatalogueItem("key");
            Deselect();
            var key = BoardObjects(BoardObjectTypeId.Key).Single();

            Editor.EnableEditMode(key);
            Editor.boardObjectInEditModePanelBehavior.RemoveObject();
            UiManager.Instance.GetOpenedPopup().Content.GetComponentInChildren<UiButtonBehavior>().Button.onClick.Invoke();
            Engine.Step();

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Empty(BoardObjects(BoardObjectTypeId.Key));
            Assert.Equal(objects, BoardEditorInfo.Instance.ObjectsCount);
            Assert.Equal(1000, Game.Store.GetCoinsBalance());
        }

        [Fact]
        public void AnObjectPastTheCastlesLimitIsRefusedWithThePopupToTheCastle()
        {
            var errors = OpenEditor(coins: 5000);
            var capacity = Game.Attribute.GetMaxObjectsCapacity();
            while (BoardEditorInfo.Instance.ObjectsCount < capacity)
            {
                TapCatalogueItem("key");
                Deselect();
            }
            var keys = BoardObjects(BoardObjectTypeId.Key).Count();
            var coins = Game.Store.GetCoinsBalance();

            TapCatalogueItem("key");
            Deselect();

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.True(keys > 0);
            Assert.Equal(keys, BoardObjects(BoardObjectTypeId.Key).Count());
            Assert.Equal(capacity, BoardEditorInfo.Instance.ObjectsCount);
            Assert.Equal(coins, Game.Store.GetCoinsBalance());
            Assert.IsType<UiInfoContentBehavior>(UiManager.Instance.GetOpenedPopup().Content);
        }

        [Fact]
        public void ALevelThatPassedItsTestRunIsSavedAndOpensAgainAsSaved()
        {
            var errors = OpenEditor(coins: 1000);
            TapCatalogueItem("key");
            Deselect();

            PassTheTestRun();

            var played = Game.Level.GetOfflineLevel(CommonConstant.PlayerLevel);
            var edited = Game.Level.GetOfflineEditLevel(CommonConstant.PlayerLevel);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.True(BoardEditorLevelApprovalManager.Instance.LevelApproved);
            Assert.True(played.Level.LevelDefinition.KeyLevelObjects.Single().IsApproved);
            var tested = Editor.GetComponent<BoardEditorLevelManagerBehavior>().LevelComplexInfo;
            Assert.Equal(Game.Serializer.Serialize(tested.Level), Game.Serializer.Serialize(played.Level));
            Assert.Equal(Game.Serializer.Serialize(tested.Level), Game.Serializer.Serialize(edited.Level));
            Assert.IsType<UiLevelApprovedContentBehavior>(UiManager.Instance.GetOpenedPopup().Content);
            Assert.Contains("\"onlineLevel\":{\"LevelId\":\"PlayerLevel\"", BrainCloud.BrainCloudServer.Instance.GetProfileJson(Game.Server.Data.ProfileId));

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
            UiManager.Instance.GetOpenedPopup().Close();
            var coins = Game.Store.GetCoinsBalance();

            Editor.EnableEditMode(BoardObjects(BoardObjectTypeId.Key).Single());
            Editor.boardObjectInEditModePanelBehavior.RemoveObject();
            UiManager.Instance.GetOpenedPopup().Content.GetComponentInChildren<UiButtonBehavior>().Button.onClick.Invoke();

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(coins + (int)(100 * Game.Attribute.GetMercantileRate()), Game.Store.GetCoinsBalance());
            Assert.Empty(BoardObjects(BoardObjectTypeId.Key));
        }

        [Fact]
        public void LeavingWithUntestedChangesAsksToTestThemAndKeepsTheEditCopy()
        {
            var errors = OpenEditor(coins: 1000);
            TapCatalogueItem("key");
            Deselect();

            UiManager.Instance.EditorMenuUi.GoToHome();

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(NavigationManager.EditorSceneName, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.IsType<UiInfoContentBehavior>(UiManager.Instance.GetOpenedPopup().Content);
            Assert.Single(Game.Level.GetOfflineEditLevel(CommonConstant.PlayerLevel).Level.LevelDefinition.KeyLevelObjects);
            Assert.Null(Game.Level.GetOfflineLevel(CommonConstant.PlayerLevel));
        }

        [Fact]
        public void WithoutCoinsForItsPriceAnObjectIsNotBuiltAndThePlayerIsTold()
        {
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
            Game.Inventory.AddFreeObject("key");

            TapCatalogueItem("key");
            Deselect();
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
            Assert.Equal(0, Game.Store.GetCoinsBalance());
        }

        [Fact]
        public void TheEditorOpensTheEditCopyBeforeThePlayedCopy()
        {
            var played = new LevelComplexInfo { LevelId = CommonConstant.PlayerLevel };
            var edit = new LevelComplexInfo { LevelId = CommonConstant.PlayerLevel };
            played.Level.LevelDefinition = StartingLevelWithKeyAt(new Int32Vector2(1, 0));
            edit.Level.LevelDefinition = StartingLevelWithKeyAt(new Int32Vector2(0, 1));

            var errors = OpenEditor(before: () => Game.Level.SaveOfflineLevel(played));
            var keyFromPlayed = BoardObjects(BoardObjectTypeId.Key).Single().Position;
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

            UiManager.Instance.EditorMenuUi.SwitchToTest();
            BoardStateEventAggregator.Instance.RaiseLevelPassBegin();
            Engine.Step(40);
            BoardStateEventAggregator.Instance.RaisePlayerFailedToPass(false);
            Engine.Step(60);
            BoardStateEventAggregator.Instance.RaiseLevelPassBegin();
            Engine.Step(40);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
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
                var cameraObject = new GameObject("Main Camera");
                cameraObject.AddComponent<Camera>().orthographicSize = 6;
                cameraObject.AddComponent<PassageBoardCameraBehavior>();

                var ui = BuildUi();

                var board = new GameObject("Board");
                board.AddComponent<PoolFeedBehavior>();
                board.AddComponent<FloorBuilderBehavior>().FloorMaterial = NewMaterial();
                var walls = board.AddComponent<WallBuilderBehavior>();
                walls.WallMaterial = NewMaterial();
                walls.ShadowMaterial = NewMaterial();
                var debris = Engine.CreatePrefab("WallDebris").AddComponent<WallDebrisBehavior>();
                debris.SmallSprites = new[] { Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero) };
                debris.LargeSprites = debris.SmallSprites;
                debris.Renderer = debris.gameObject.AddComponent<SpriteRenderer>();
                walls.DebrisPrefab = debris;
                var spawner = board.AddComponent<BoardBuilderGameObjectSpawnerBehavior>();
                spawner.playerPrefab = PlayerPrefab();
                spawner.startPointPrefab = Engine.CreatePrefab("StartPoint");
                spawner.startPointPrefab.AddComponent<StartPointBoardObjectBehavior>();
                spawner.exitPrefab = Engine.CreatePrefab("Exit");
                spawner.exitPrefab.AddComponent<Animator>();
                spawner.exitPrefab.AddComponent<AudioSource>();
                spawner.exitPrefab.AddComponent<ExitBoardObjectBehavior>();
                spawner.keyPrefab = Engine.CreatePrefab("Key");
                spawner.keyPrefab.AddComponent<Animator>();
                spawner.keyPrefab.AddComponent<BoxCollider2D>();
                spawner.keyPrefab.AddComponent<SpriteRenderer>().sprite = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
                spawner.keyPrefab.AddComponent<KeyBoardObjectBehavior>();
                var builder = board.AddComponent<BoardBuilderBehavior>();

                // The soar label and the edit panel live on the UI canvas.
                var uiPanel = Child(ui.canvas.gameObject, "EditorUiPanel");
                var soar = Child(uiPanel, "Soar");
                soar.AddComponent<Animator>();
                var soarBehavior = soar.AddComponent<ObjectSoarValueBehavior>();
                soarBehavior.ValueText = Child(soar, "Value").AddComponent<Text>();

                var editor = new GameObject("BoardEditor");
                var editorBehavior = editor.AddComponent<BoardEditorBehvior>();
                editor.AddComponent<RouteEditorBehavior>();
                editor.AddComponent<EditIconBehavior>();
                var create = editor.AddComponent<BoardEditorCreateObjectBehavior>();
                var remove = editor.AddComponent<BoardEditorRemoveObjectBehavior>();
                var levelManager = editor.AddComponent<BoardEditorLevelManagerBehavior>();
                levelManager.BoardBuilderBehavior = builder;

                var panel = BuildEditPanel(uiPanel, soarBehavior, walls, create, remove);
                editorBehavior.boardBuilderBehavior = builder;
                editorBehavior.ObjectSoarValueBehavior = soarBehavior;
                editorBehavior.UIPanel = uiPanel;
                editorBehavior.boardObjectInEditModePanelBehavior = panel;
                remove.ObjectEditorPanel = panel.gameObject;
                remove.UiPanel = uiPanel;
                remove.ObjectSoarValueBehavior = soarBehavior;
                remove.BoardEditorLevelManagerBehavior = levelManager;

                new GameObject("LevelPassOrFailPause").AddComponent<LevelPassOrFailPause>();
            }

            private static UiManager BuildUi()
            {
                var popupPrefab = Engine.CreatePrefab("Popup");
                popupPrefab.AddComponent<RectTransform>();
                var popup = popupPrefab.AddComponent<UiPopupBehavior>();
                popup.Canvas = popupPrefab.AddComponent<Canvas>();
                popup.WindowTransform = Child(popupPrefab, "Window").AddComponent<RectTransform>();
                popup.Header = Child(popupPrefab, "Header");
                popup.HeaderText = Child(popupPrefab, "HeaderText").AddComponent<Text>();
                popup.HeaderImage = Child(popupPrefab, "HeaderImage").AddComponent<Image>();
                popup.AlternateHeader = Child(popupPrefab, "AlternateHeader");
                popup.AlternateHeaderText = Child(popupPrefab, "AlternateHeaderText").AddComponent<Text>();
                popup.CloseButton = Child(popupPrefab, "Close");
                popup.CloseButton.AddComponent<Button>();
                popup.Tabs = Child(popupPrefab, "Tabs");
                popup.ContentTransform = Child(popupPrefab, "Content").AddComponent<RectTransform>();

                var buttonPrefab = Engine.CreatePrefab("Button");
                var button = buttonPrefab.AddComponent<UiButtonBehavior>();
                button.Button = buttonPrefab.AddComponent<Button>();
                buttonPrefab.AddComponent<Image>();
                button.Text = Child(buttonPrefab, "Text").AddComponent<Text>();
                button.Sprites = new ButtonSprite[0];
                button.LabelPanel = Child(buttonPrefab, "Label");
                button.CostLabel = Child(button.LabelPanel, "Cost").AddComponent<Text>();
                button.GemIcon = Child(button.LabelPanel, "Gem");
                button.CoinIcon = Child(button.LabelPanel, "Coin");

                var infoPrefab = Engine.CreatePrefab("Info");
                var info = infoPrefab.AddComponent<UiInfoContentBehavior>();
                info.Text = Child(infoPrefab, "Text").AddComponent<Text>();
                info.Buttons = Child(infoPrefab, "Buttons").AddComponent<RectTransform>();
                info.Image = Child(infoPrefab, "Image").AddComponent<Image>();
                info.DontShowAgainPanel = Child(infoPrefab, "DontShowAgain");
                info.Princess = Child(infoPrefab, "Princess");
                info.ButtonPrefab = buttonPrefab;

                var sellPrefab = Engine.CreatePrefab("SellQuestion");
                var sell = sellPrefab.AddComponent<UiSellQuestionContentBehaviour>();
                sell.Text = Child(sellPrefab, "Text").AddComponent<Text>();
                sell.SellValueText = Child(sellPrefab, "SellValue").AddComponent<Text>();
                sell.CostText = Child(sellPrefab, "Cost").AddComponent<Text>();
                sell.Buttons = Child(sellPrefab, "Buttons").AddComponent<RectTransform>();
                sell.ButtonPrefab = buttonPrefab;

                var approvedPrefab = Engine.CreatePrefab("LevelApproved");
                var approved = approvedPrefab.AddComponent<UiLevelApprovedContentBehavior>();
                approved.Buttons = Child(approvedPrefab, "Buttons").AddComponent<RectTransform>();
                approved.ButtonPrefab = buttonPrefab;

                var root = new GameObject("UiManager");
                var ui = root.AddComponent<UiManager>();
                ui.canvas = root.AddComponent<Canvas>();
                ui.UiPopupPrefab = popupPrefab;
                ui.UiInfoContentPrefab = infoPrefab;
                ui.UiSellQuestionContentPrefab = sellPrefab;
                ui.UiLevelApprovedContentPrefab = approvedPrefab;
                Child(root, "LoadingUi").AddComponent<LoadingUiBehaviour>();

                // The menu is a prefab that the editor instantiates once the board is built.
                var menuPrefab = Engine.CreatePrefab("EditorMenu");
                var menu = menuPrefab.AddComponent<EditorMenuUiBehaviour>();
                ui.editorMenuUiPrefab = menuPrefab;
                menu.approveLevelButon = Child(menu.gameObject, "Approve").AddComponent<Button>();
                menu.exitButton = Child(menu.gameObject, "Exit").AddComponent<Button>();
                var itemPrefab = Engine.CreatePrefab("CatalogueItem");
                itemPrefab.AddComponent<RectTransform>();
                var item = itemPrefab.AddComponent<ObjectPanelBehavior>();
                item.Image = Child(itemPrefab, "Image").AddComponent<Image>();
                item.Background = Child(itemPrefab, "Background").AddComponent<Image>();
                item.SelectedImage = Child(itemPrefab, "Selected");
                item.PricePanel = Child(itemPrefab, "PricePanel");
                item.FreePanel = Child(itemPrefab, "FreePanel");
                item.Price = Child(itemPrefab, "Price").AddComponent<Text>();
                item.NewImage = Child(itemPrefab, "New");
                var objects = Child(menu.gameObject, "Objects");
                objects.AddComponent<RectTransform>();
                var objectList = objects.AddComponent<ObjectListPanelBehavior>();
                objectList.itemPrefab = itemPrefab;
                objectList.ScrollPanel = Child(menu.gameObject, "ObjectsScroll").AddComponent<RectTransform>();
                var fields = Child(menu.gameObject, "Fields");
                fields.AddComponent<RectTransform>();
                var fieldList = fields.AddComponent<FieldsListPanelBehavior>();
                fieldList.itemPrefab = itemPrefab;
                fieldList.material = NewMaterial();
                fieldList.wallSprite = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
                return ui;
            }

            private static BoardObjectInEditModePanelBehavior BuildEditPanel(GameObject uiPanel, ObjectSoarValueBehavior soar,
                WallBuilderBehavior walls, BoardEditorCreateObjectBehavior create, BoardEditorRemoveObjectBehavior remove)
            {
                var panelObject = Child(uiPanel, "EditPanel");
                panelObject.AddComponent<RectTransform>();
                var panel = panelObject.AddComponent<BoardObjectInEditModePanelBehavior>();
                panel.Arrows = Child(panelObject, "Arrows");
                panel.ArrowAnimator = panel.Arrows.AddComponent<Animator>();
                panel.RemoveButton = Child(panelObject, "Remove");
                panel.UpgradeButton = Child(panelObject, "Upgrade");
                panel.RotateButton = Child(panelObject, "Rotate");
                panel.RouteEditorButton = Child(panelObject, "Route");
                panel.RouteEditorButton.AddComponent<Image>();
                panel.EditRouteEndButton = Child(panelObject, "RouteEnd");
                panel.RouteClearButton = Child(panelObject, "RouteClear");
                panel.WallBuilderBehavior = walls;
                panel.BoardEditorCreateObjectBehavior = create;
                panel.BoardEditorRemoveObjectBehavior = remove;

                var upgradeObject = Child(panelObject, "UpgradePanel");
                upgradeObject.AddComponent<Animator>();
                var upgrade = upgradeObject.AddComponent<UpgradeBoardObjectEditorBehavior>();
                upgrade.UpgradeButton = Child(upgradeObject, "UpgradeButton");
                upgrade.UpgradeLevelImage = Child(upgradeObject, "Level").AddComponent<Image>();
                upgrade.UpgradeLevelNextImage = Child(upgradeObject, "NextLevel").AddComponent<Image>();
                upgrade.LastUpgradeInfo = Child(upgradeObject, "LastUpgrade");
                upgrade.LastUpgradeLevelImage = Child(upgrade.LastUpgradeInfo, "Level").AddComponent<Image>();
                var timePanel = Child(upgradeObject, "Time");
                var time = timePanel.AddComponent<ObjectUpgradeBehavior>();
                time.Time = Child(timePanel, "Time").AddComponent<Text>();
                time.Hardcoins = Child(timePanel, "Gems").AddComponent<Text>();
                time.Softcoins = Child(timePanel, "Coins").AddComponent<Text>();
                time.HardCoinsPanel = Child(timePanel, "GemsPanel");
                time.SoftCoinsPanel = Child(timePanel, "CoinsPanel");
                upgrade.UpgradeTimePanel = time;
                upgrade.DigitSprites = Enumerable.Range(0, 10)
                    .Select(i => Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero)).ToList();
                upgrade.ObjectSoarValueBehavior = soar;
                panel.UpgradeBoardObjectBehavior = upgrade;
                return panel;
            }

            private static Material NewMaterial()
            {
                return new Material { mainTexture = new Texture2D(512, 512) };
            }

            private static GameObject PlayerPrefab()
            {
                var player = Engine.CreatePrefab("Player");
                player.AddComponent<Rigidbody2D>();
                player.AddComponent<BoxCollider2D>();
                player.AddComponent<MovingBoardObjectBehavior>();
                var probe = Child(player, "Probe");
                probe.AddComponent<ProbeBehavior>();
                var display = Child(player, "Display");
                var displayBehavior = display.AddComponent<PlayerBoardObjectDisplayBehavior>();
                displayBehavior.ModelForUp = Child(display, "Up");
                displayBehavior.ModelForLeft = Child(display, "Left");
                displayBehavior.ModelForDown = Child(display, "Down");
                displayBehavior.Animator = display.AddComponent<Animator>();
                player.AddComponent<AudioSource>();
                player.AddComponent<PlayerBoardObjectAudioBehavior>().WalkClips = new AudioClip[] { null };
                player.AddComponent<PlayerBoardObjectBehavior>();
                return player;
            }

            private static GameObject Child(GameObject parent, string name)
            {
                var child = new GameObject(name);
                child.transform.SetParent(parent.transform, false);
                return child;
            }
        }
    }
}
