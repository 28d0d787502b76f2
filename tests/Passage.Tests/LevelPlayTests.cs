using System;
using System.Collections.Generic;
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.Fx;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardBuilding;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling;
using Passage.Assets.Scripts.PassageBoard.CameraWork;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.PassageBoard.Wall.TileModel;
using Passage.Assets.Scripts.UI;
using Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.LevelBoard;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.Hud;
using Passage.Assets.Scripts.UI.LevelCompleted;
using UnityEngine.UI;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Passage.Tests
{
    public class LevelPlayTests
    {
        /// <summary>
        /// Levels 1 to 4 run tutorials over the board; level 5 has none.
        /// </summary>
        private const string Level5 = "World_1_Level_5";

        /// <summary>
        /// Every third level hides a princess behind one of the reward doors until it is passed.
        /// </summary>
        private const string Level6 = "World_1_Level_6";

        private static GameManager Game
        {
            get { return GameManager.Instance; }
        }

        /// <summary>
        /// A new player starts the game and taps play on a level of the map: the loader stores the
        /// level and loads the executor scene, whose objects are built here as the scene file
        /// would hold them. Returns once the board is built and ticking.
        /// </summary>
        private static List<string> PlayLevel(string levelId, LevelDefinitionV1 layout, int authorScore = 100, int coinsValue = 0,
            List<LevelPlayerActionHistoryInfo> recordedRun = null, bool ghostBooster = false)
        {
            Player.StartGame();
            var errors = new List<string>();
            Application.logMessageReceived += (message, stackTrace, type) =>
            {
                if (type == LogType.Exception || type == LogType.Error) errors.Add(message + "\n" + stackTrace);
            };
            // The level as the game keeps its offline levels; recordedRun is the author's run.
            var complex = new LevelComplexInfo { LevelId = levelId };
            complex.Level.LevelDefinitionVersion = LevelDefinitionVersion.V1;
            complex.Level.LevelDefinition = layout;
            complex.AdditionalData.LevelSize = layout.FieldLevelObjects.Length;
            complex.AdditionalData.CoinsValue = coinsValue;
            complex.Statistics.Score = authorScore;
            if (recordedRun != null)
            {
                complex.Statistics.PlayerActionHistory = recordedRun;
                complex.Statistics.Time = 1.2f;
            }
            Game.Level.SaveOfflineLevel(complex);

            var previousBuilder = Engine.SceneBuilder;
            Engine.SceneBuilder = name =>
            {
                if (name == NavigationManager.ExecutorSceneName) ExecutorScene.Build();
                else if (previousBuilder != null) previousBuilder(name);
            };

            if (ghostBooster)
            {
                Game.LevelBooster.AddGhostBooster(1);
                BoardSelectedBoosterManager.Instance.AddBooster(BoosterTypes.Ghost);
            }

            LevelLoader.Instance.PlayOfflineLevel(null, levelId);
            Engine.Step(3);
            return errors;
        }

        /// <summary>
        /// The executor scene's objects: the camera, the UI manager with the screens it shows, the
        /// HUD's score and ghost bar, and the board (pool feed, floor, walls, spawner with the
        /// player prefab, builder) before the executor, whose Start loads and builds the level.
        /// The other board objects' prefabs are not written, so layouts hold fields only.
        /// </summary>
        private static class ExecutorScene
        {
            public static void Build()
            {
                var cameraObject = new GameObject("Main Camera");
                cameraObject.AddComponent<Camera>().orthographicSize = 6;
                cameraObject.AddComponent<PassageBoardCameraBehavior>();

                var uiObject = new GameObject("UiManager");
                var ui = uiObject.AddComponent<UiManager>();
                ui.canvas = new GameObject("Canvas").AddComponent<Canvas>();
                new GameObject("LoadingUi").AddComponent<LoadingUiBehaviour>().transform.SetParent(ui.canvas.transform, false);
                ui.levelPassSummaryUIPrefab = SummaryScreenPrefab();
                ui.UiPopupPrefab = PopupPrefab();
                ui.UiLevelFailedContentPrefab = LevelFailedPrefab();
                ui.levelPassRevardUIPrefab = RewardDoorsPrefab();
                var score = new GameObject("ScoreIndicator").AddComponent<ScoreIndicatorBehavior>();
                score.Body = Child(score.gameObject, "Body");
                score.ShowLeaderboardsButton = Child(score.gameObject, "Leaderboards").AddComponent<Button>();
                score.AttackScoreText = Child(score.gameObject, "Attack").AddComponent<Text>();
                score.DefenseScoreText = Child(score.gameObject, "Defense").AddComponent<Text>();
                var ghostBar = new GameObject("GhostMode").AddComponent<UiGhostModeBehavior>();
                ghostBar.ProgressBar = new GameObject("Progress").AddComponent<Scrollbar>();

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
                var builder = board.AddComponent<BoardBuilderBehavior>();

                var executor = new GameObject("BoardExecutor").AddComponent<BoardExecutorBehavior>();
                executor.boardBuilderBehavior = builder;
            }

            /// <summary>
            /// The level summary shown after a pass.
            /// </summary>
            private static GameObject SummaryScreenPrefab()
            {
                var screen = Engine.CreatePrefab("LevelPassSummary");
                screen.AddComponent<Animator>();
                var summary = screen.AddComponent<LevelPassSummaryUiBehaviour>();
                summary.Title = Child(screen, "Title").AddComponent<Text>();
                summary.Score = Counter(screen, "Score");
                summary.ExperienceScore = Counter(screen, "Experience");
                summary.CoinsScore = Counter(screen, "Coins");
                summary.leaderboardPanel = Child(screen, "LeaderboardPanel");
                summary.BestLabel = Child(screen, "Best");
                summary.CoinsScorePanel = Child(screen, "CoinsPanel");
                summary.ExperienceScorePanel = Child(screen, "ExperiencePanel");
                summary.CoinsIcon = Child(screen, "CoinsIcon").AddComponent<Image>();
                summary.ExpIcon = Child(screen, "ExperienceIcon").AddComponent<Image>();
                summary.DoubleRewardButton = Child(screen, "DoubleReward");
                summary.RestartButton = Child(screen, "Restart");
                summary.RestartButton.AddComponent<RectTransform>();
                summary.NextButton = Child(screen, "Next");
                summary.NextButton.AddComponent<RectTransform>();
                foreach (var hidden in new[] { summary.BestLabel, summary.CoinsScorePanel, summary.ExperienceScorePanel, summary.DoubleRewardButton, summary.RestartButton, summary.NextButton })
                {
                    hidden.SetActive(false);
                }
                var leaderboard = Engine.CreatePrefab("Leaderboard");
                leaderboard.AddComponent<Image>();
                var board = leaderboard.AddComponent<LeaderboardUiBehaviour>();
                board.placePanel = Child(leaderboard, "Places");
                board.emptyPanel = Child(leaderboard, "Empty");
                board.loginPanel = Child(leaderboard, "Login");
                board.loginRewardPanel = Child(leaderboard, "LoginReward");
                board.Band = Child(leaderboard, "Band");
                board.Button1 = Child(leaderboard, "Button1").AddComponent<RectTransform>();
                board.Button2 = Child(leaderboard, "Button2").AddComponent<RectTransform>();
                board.Button3 = Child(leaderboard, "Button3").AddComponent<RectTransform>();
                summary.leaderboardUiPrefab = board;
                return screen;
            }

            /// <summary>
            /// The reward doors shown after passing a level with a princess.
            /// </summary>
            private static GameObject RewardDoorsPrefab()
            {
                var doorPrefab = Engine.CreatePrefab("RewardDoor");
                doorPrefab.AddComponent<Animator>();
                var door = doorPrefab.AddComponent<RewardDoorBehavior>();
                door.Canvas = doorPrefab.AddComponent<Canvas>();
                door.PrincessIcon = Child(doorPrefab, "Princess").AddComponent<Image>();
                door.AlternatePrincess = Child(doorPrefab, "AlternatePrincess").AddComponent<Image>();
                door.GemIcon = Child(doorPrefab, "Gem");
                door.CoinsIcon = Child(doorPrefab, "Coins");
                door.Value = Child(doorPrefab, "Value").AddComponent<Text>();
                door.GlowFx = Child(doorPrefab, "Glow");
                door.SelectedIcon = Child(doorPrefab, "Selected");
                door.RectTransform = doorPrefab.AddComponent<RectTransform>();

                var screen = Engine.CreatePrefab("LevelPassReward");
                screen.AddComponent<Animator>();
                var rewards = screen.AddComponent<LevelPassRewardUiBehavior>();
                rewards.RewardDoorUiPrefab = door;
                rewards.DoorPanel1Transform = Child(screen, "Doors1").AddComponent<RectTransform>();
                rewards.DoorPanel2Transform = Child(screen, "Doors2").AddComponent<RectTransform>();
                rewards.ChooseDoorsTitle = Child(screen, "ChooseTitle");
                rewards.ChooseDoorsTitleText = Child(rewards.ChooseDoorsTitle, "Text").AddComponent<Text>();
                rewards.PrincessRewardTitle = Child(screen, "PrincessTitle");
                rewards.PrincessRewardTitleText = Child(rewards.PrincessRewardTitle, "Text").AddComponent<Text>();
                rewards.GemRewardTitle = Child(screen, "GemTitle");
                rewards.GemRewardTitleText = Child(rewards.GemRewardTitle, "Text").AddComponent<Text>();
                rewards.CoinsRewardTitle = Child(screen, "CoinsTitle");
                rewards.CoinsRewardTitleText = Child(rewards.CoinsRewardTitle, "Text").AddComponent<Text>();
                rewards.AcceptButton = Child(screen, "Accept");
                rewards.WakeUpButton = Child(screen, "WakeUp");
                rewards.WakeUpButton.AddComponent<RectTransform>();
                rewards.WakeUpButton.AddComponent<Canvas>();
                rewards.TryAgainButton = Child(screen, "TryAgain");
                rewards.TryAgainGemCost = Child(screen, "TryAgainGems");
                rewards.TryAgainCoinsCost = Child(screen, "TryAgainCoins");
                rewards.TryAgainGemCostText = Child(rewards.TryAgainGemCost, "Text").AddComponent<Text>();
                rewards.TryAgainCoinsCostText = Child(rewards.TryAgainCoinsCost, "Text").AddComponent<Text>();
                rewards.OpenPrincessDoorFxPrefab = Engine.CreatePrefab("OpenPrincessDoorFx");
                rewards.OpenPrincessDoorFxPrefab.AddComponent<DoorFxScalerBehavior>();
                var scoreFx = Engine.CreatePrefab("CollectScoreFx").AddComponent<CollectScoreFxBehavior>();
                scoreFx.Source = Child(scoreFx.gameObject, "Source").transform;
                scoreFx.Target = Child(scoreFx.gameObject, "Target").transform;
                rewards.CollectAttackScoreFxPrefab = scoreFx;
                return screen;
            }

            private static GameObject PopupPrefab()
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
                return popupPrefab;
            }

            /// <summary>
            /// The failed popup's content: a try-again button and, from level 4, the booster bar.
            /// </summary>
            private static GameObject LevelFailedPrefab()
            {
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

                var boostersPrefab = Engine.CreatePrefab("Boosters");
                var boosters = boostersPrefab.AddComponent<LevelBoardBoosterBehavior>();
                boosters.GhostBustCount = Child(boostersPrefab, "Ghost").AddComponent<Text>();
                boosters.EnergyBoostCount = Child(boostersPrefab, "Energy").AddComponent<Text>();
                boosters.CoinsBoostCount = Child(boostersPrefab, "Coins").AddComponent<Text>();
                boosters.GhostBoostSelected = Child(boostersPrefab, "GhostSelected");
                boosters.EnergyBoostSelected = Child(boostersPrefab, "EnergySelected");
                boosters.CoinsBoostSelected = Child(boostersPrefab, "CoinsSelected");

                var failedPrefab = Engine.CreatePrefab("LevelFailed");
                var failed = failedPrefab.AddComponent<UiLevelFailedContentBehavior>();
                failed.ButtonPrefab = buttonPrefab;
                failed.Button = Child(failedPrefab, "Button").AddComponent<RectTransform>();
                failed.BoosterPanel = Child(failedPrefab, "Boosters").AddComponent<RectTransform>();
                failed.BoosterPrefab = boosters;
                return failedPrefab;
            }

            private static IncrementTextBehaviour Counter(GameObject parent, string name)
            {
                var counter = Child(parent, name);
                counter.AddComponent<Text>();
                return counter.AddComponent<IncrementTextBehaviour>();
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
                Child(player, "Probe").AddComponent<ProbeBehavior>();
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
                child.transform.SetParent(parent.transform);
                return child;
            }
        }

        /// <summary>
        /// A board of the given cells (x, y) with the player at start (the player always starts
        /// facing down).
        /// </summary>
        private static LevelDefinitionV1 Layout(Int32Vector2 start, params Int32Vector2[] cells)
        {
            var fields = new List<FieldLevelObject>();
            foreach (var cell in cells) fields.Add(new FieldLevelObject { Position = cell });
            return new LevelDefinitionV1
            {
                FieldLevelObjects = fields.ToArray(),
                PlayerLevelObject = new PlayerLevelObject { Position = start, FacingDirection = Int32Vector2.Right }
            };
        }

        private static Int32Vector2 Cell(int x, int y)
        {
            return new Int32Vector2(x, y);
        }

        private static Int32Vector2 PlayerCell
        {
            get { return BW.WorldPositionToBoardPosition(PlayerBoardObjectBehavior.Current.Position); }
        }

        [Fact]
        public void MoveIntoAFreeCellWalksThereAndMoveIntoAWallStays()
        {
            var errors = PlayLevel(Level5, Layout(Cell(0, 0), Cell(0, 0), Cell(1, 0), Cell(2, 0)));

            WalkOneCell(Vector2.right);
            var afterFreeMove = PlayerCell;
            WalkOneCell(Vector2.up);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(Cell(1, 0), afterFreeMove);
            Assert.Equal(Cell(1, 0), PlayerCell);
            Assert.True(PassageBoardInfo.Current.HasWallAt(Cell(1, 1)));
        }

        [Fact]
        public void DoubleTapTurnsThePlayerAroundAndTheTurnIsRecorded()
        {
            var errors = PlayLevel(Level5, Layout(Cell(0, 0), Cell(0, 0), Cell(1, 0)));

            var position = new Vector2(500, 500);
            for (int tap = 0; tap < 2; tap++)
            {
                TouchKit.touchBegan(0, position);
                Engine.Step();
                TouchKit.touchEnded(0, position);
                Engine.Step();
            }
            Engine.Step(5);

            // The player starts facing down; each lifted finger also records a stop.
            var turns = LevelLoader.Instance.CurrentLevelInfo.LevelStatistics.PlayerActionHistory
                .FindAll(action => action.ActionType == LevelPlayerActionType.TurnV2);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(Vector2.up, PlayerBoardObjectBehavior.Current.FacingDirection.Value);
            Assert.Equal(Cell(0, 0), PlayerCell);
            Assert.Single(turns);
            Assert.Equal(Int32Vector2.Up, turns[0].TurnDirection);
        }

        [Fact]
        public void PassingALevelGivesItsScoreStarsExperienceAndCoinsAndReportsToTheServer()
        {
            var errors = PlayLevel(Level5, Layout(Cell(0, 0), Cell(0, 0), Cell(1, 0), Cell(2, 0)), authorScore: 1500);
            var coins = Game.Store.GetCoinsBalance();
            var experience = Game.Store.GetExperience().Points;
            WalkOneCell(Vector2.right);

            // What the player's exit state raises once it has walked through the open exit.
            BoardStateEventAggregator.Instance.RaisePlayerSucceededToPass();
            Engine.Step(160);

            // No coins in the level: 1000 for the share, 500 for all collected, and
            // 100 * 3 cells / (0.67 s + 1 move) for the pace.
            var level = Game.Level.GetLevel(Level5);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.True(level.IsCompleted);
            Assert.Equal(1680, level.Score);
            Assert.Equal(3, level.Stars);
            Assert.Equal(5, Game.Store.GetExperience().Points - experience);
            Assert.Equal(level.Coins, Game.Store.GetCoinsBalance() - coins);
            Assert.Contains("\"World_1_Level_5\":{\"score\":1680", ServerProfile());
            var summary = UiManager.Instance.LevelPassSummaryUi;
            Assert.True(summary.gameObject.activeSelf);
            Assert.Equal("1680", summary.Score.Text.text);
            Assert.Equal(level.Coins.ToString(), summary.CoinsScore.Text.text);
            Assert.Equal("5", summary.ExperienceScore.Text.text);
            Assert.True(summary.BestLabel.activeSelf);
            Assert.True(summary.NextButton.activeSelf);
        }

        [Fact]
        public void PassingALevelWithAPrincessOpensTheRewardDoorsAndThePickedRewardIsGiven()
        {
            var errors = PlayLevel(Level6, Layout(Cell(0, 0), Cell(0, 0), Cell(1, 0)), authorScore: 1500);
            var coins = Game.Store.GetCoinsBalance();
            WalkOneCell(Vector2.right);
            BoardStateEventAggregator.Instance.RaisePlayerSucceededToPass();
            Engine.Step(40);

            var doors = UnityEngine.Object.FindObjectsOfType<RewardDoorBehavior>();
            doors[1].UE_OnDoorButtonClicked();
            Engine.Step(5);
            var reward = doors[1].RewardContext.Reward;
            UiManager.Instance.LevelPassRewardUi.UE_OnAcceptButtonClicked();
            Engine.Step(160);

            // The seeded draw hides the princess (rank 4) behind the picked door.
            var sleeping = Game.Princess.GetSleepingPrincesses();
            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(3, doors.Length);
            Assert.Equal(LevelPassRewardType.Princess, reward.Type);
            Assert.Single(sleeping);
            Assert.Equal(reward.Value, sleeping[0].Rank);
            Assert.Contains("\"PRINCESS_COUNT\":1", ServerProfile());
            Assert.False(Game.Level.HasPrincess(Game.Level.GetLevel(Level6)));
            Assert.Equal(Game.Level.GetLevel(Level6).Coins, Game.Store.GetCoinsBalance() - coins);
            Assert.True(UiManager.Instance.LevelPassSummaryUi.gameObject.activeSelf);
        }

        [Fact]
        public void DyingFailsTheLevelAndCostsOneLife()
        {
            var errors = PlayLevel(Level5, Layout(Cell(0, 0), Cell(0, 0), Cell(1, 0)));
            var lives = Game.Store.GetLivesBalance();

            // What the player's dead state does when a trap, enemy or projectile kills it.
            BoardHealthInfo.Instance.TakeHealth(1);
            BoardStateEventAggregator.Instance.RaisePlayerFailedToPass(false);
            Engine.Step(3);

            var level = Game.Level.GetLevel(Level5);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(lives - 1, Game.Store.GetLivesBalance());
            Assert.Equal(lives - 1, BoardHealthInfo.Instance.CurrentHealth);
            Assert.False(level.IsRunning);
            Assert.False(level.IsCompleted);
            Assert.Equal(BoardObjectActivityMode.Inactive, BoardOperationInfo.Instance.BoardObjectsActivityMode);
        }

        [Fact]
        public void TryingAgainAfterDyingRestartsTheBoardWithoutASecondLife()
        {
            var errors = PlayLevel(Level5, Layout(Cell(0, 0), Cell(0, 0), Cell(1, 0), Cell(2, 0)));
            var lives = Game.Store.GetLivesBalance();
            WalkOneCell(Vector2.right);
            BoardHealthInfo.Instance.TakeHealth(1);
            BoardStateEventAggregator.Instance.RaisePlayerFailedToPass(false);
            Engine.Step(50);

            var failedPopup = UnityEngine.Object.FindObjectOfType<UiLevelFailedContentBehavior>();
            failedPopup.GetComponentInChildren<UiButtonBehavior>().Button.onClick.Invoke();
            Engine.Step(3);

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(lives - 1, Game.Store.GetLivesBalance());
            Assert.Equal(lives - 1, BoardHealthInfo.Instance.CurrentHealth);
            Assert.Equal(2, LevelLoader.Instance.CurrentLevelInfo.NumberOfAttempts);
            Assert.Equal(BoardObjectActivityMode.Active, BoardOperationInfo.Instance.BoardObjectsActivityMode);
            Assert.Equal(Cell(0, 0), PlayerCell);
        }

        [Fact]
        public void GhostBoosterPlaysTheLevelsRecordedRunBackInOrderThenTheLevelIsPlayedFromTheStart()
        {
            // An L-shaped board: right then up ends at (1, 1); up first would hit the wall. The
            // run is recorded as a player plays it.
            var layout = Layout(Cell(0, 0), Cell(0, 0), Cell(1, 0), Cell(1, 1));
            PlayLevel(Level5, layout);
            WalkOneCell(Vector2.right);
            WalkOneCell(Vector2.up);
            var run = LevelLoader.Instance.CurrentLevelInfo.LevelStatistics.PlayerActionHistory;
            var upIndex = run.Find(action => action.MoveDirection == Int32Vector2.Up).UpdateIndex;

            // Another player chooses the ghost booster on that level.
            var errors = PlayLevel(Level5, layout, recordedRun: run, ghostBooster: true);
            var beforeUp = Cell(-1, -1);
            var modeDuringRun = BoardOperationMode.None;
            while (SyncUpdaterProvider.SyncUpdater.UpdateIndex < upIndex + 15)
            {
                Engine.Step();
                if (SyncUpdaterProvider.SyncUpdater.UpdateIndex == upIndex) beforeUp = PlayerCell;
                modeDuringRun = BoardOperationInfo.Instance.BoardOperationMode;
            }

            Assert.Equal(BoardOperationMode.GhostMode, modeDuringRun);
            Assert.Equal(Cell(1, 0), beforeUp);
            Assert.Equal(Cell(1, 1), PlayerCell);

            // The ghost bar leaves a second after the run's end and the level loads for real.
            Engine.Step(40);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(BoardOperationMode.Play, BoardOperationInfo.Instance.BoardOperationMode);
            Assert.Equal(LevelType.Offline, LevelLoader.Instance.CurrentLevelInfo.LevelType);
            Assert.Equal(Cell(0, 0), PlayerCell);
        }

        [Fact]
        public void ReplayingAPassedLevelPaysOnlyTheNewlyCollectedCoinsAndNoExperience()
        {
            var errors = PlayLevel(Level5, Layout(Cell(0, 0), Cell(0, 0), Cell(1, 0)), authorScore: 1500, coinsValue: 2);
            var coins = Game.Store.GetCoinsBalance();
            var experience = Game.Store.GetExperience().Points;
            CollectCoinsAndPass(1);
            var firstCoins = Game.Store.GetCoinsBalance() - coins;
            var firstExperience = Game.Store.GetExperience().Points - experience;

            UiManager.Instance.LevelPassSummaryUi.Restart();
            Engine.Step(3);
            CollectCoinsAndPass(2);

            var levelCoins = Game.Level.GetLevel(Level5).Coins;
            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(levelCoins / 2, firstCoins);
            Assert.True(firstExperience > 0);
            Assert.Equal(levelCoins, Game.Store.GetCoinsBalance() - coins);
            Assert.Equal(firstExperience, Game.Store.GetExperience().Points - experience);
        }

        [Fact]
        public void StarsFollowTheShareOfTheAuthorsScoreAt90And60And30Percent()
        {
            Player.StartGame();
            // No coins and no size: 1000 + 500 points whatever the pace.
            Func<int, int> stars = authorScore => Game.LevelPoint.CalculateResult(
                new LevelPointInput { AuthorScore = authorScore, EndTime = 10, MoveCount = 5 }).Stars;

            Assert.Equal(3, stars(1500));
            Assert.Equal(3, stars(1666));
            Assert.Equal(2, stars(1667));
            Assert.Equal(2, stars(2500));
            Assert.Equal(1, stars(2501));
            Assert.Equal(1, stars(5000));
            Assert.Equal(0, stars(5001));
        }

        /// <summary>
        /// Walks a cell, picks up coins as the player reports them, leaves through the exit and
        /// waits for the summary.
        /// </summary>
        private static void CollectCoinsAndPass(int coinsCount)
        {
            WalkOneCell(Vector2.right);
            for (int i = 0; i < coinsCount; i++)
            {
                BoardStateEventAggregator.Instance.RaiseCoinsCollected(100);
            }

            BoardStateEventAggregator.Instance.RaisePlayerSucceededToPass();
            Engine.Step(40);
        }

        /// <summary>
        /// A short drag on the screen in the direction, the finger lifted at once: the player
        /// walks one cell.
        /// </summary>
        private static void WalkOneCell(Vector2 direction)
        {
            var position = new Vector2(500, 500);
            TouchKit.touchBegan(0, position);
            Engine.Step();
            for (int i = 0; i < 2; i++)
            {
                position += direction * 50;
                TouchKit.touchMoved(0, position);
                Engine.Step();
            }

            TouchKit.touchEnded(0, position);
            Engine.Step(15);
        }

        private static string ServerProfile()
        {
            return BrainCloud.BrainCloudServer.Instance.GetProfileJson(Game.Server.Data.ProfileId);
        }
    }
}
