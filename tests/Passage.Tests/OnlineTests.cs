using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using Assets.Scripts.UI.Base;
using BrainCloud;
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.Ftux.MainStory.Items;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;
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
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.Hud;
using Passage.Assets.Scripts.UI.LevelCompleted;
using Passage.Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;

namespace Passage.Tests
{
    public class OnlineTests
    {
        private static GameManager Game
        {
            get { return GameManager.Instance; }
        }

        /// <summary>Errors and exceptions logged since the last start.</summary>
        private static List<string> _errors = new List<string>();

        private static void AssertNoErrors()
        {
            Assert.True(_errors.Count == 0, string.Join("\n----\n", _errors));
        }

        private static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "passage-tests", Path.GetRandomFileName());
        }

        /// <summary>
        /// Starts the game on the device whose data folder is given (a restart when it was used
        /// before), with the server stand-in's data taken from serverFolder's device when given: all
        /// devices of a test talk to one server.
        /// </summary>
        private static void StartOn(string folder, string serverFolder = null)
        {
            Engine.Reset(folder);
            Engine.LogWriter = null;
            typeof(GameManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // A new process has no story host, loader or level slot of an earlier one.
            typeof(MainStoryProvider).GetField("_host", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(MainStoryProvider.Instance, null);
            if (serverFolder != null && serverFolder != folder)
            {
                Directory.CreateDirectory(folder);
                File.Copy(Path.Combine(serverFolder, BrainCloudServer.StateFileName), Path.Combine(folder, BrainCloudServer.StateFileName), true);
            }
            var errors = new List<string>();
            _errors = errors;
            Application.logMessageReceived += (message, stackTrace, type) =>
            {
                if (type == LogType.Exception || type == LogType.Error) errors.Add(message + "\n" + stackTrace);
            };

            Assert.Equal("LevelBoardScene", new Host(TextWriter.Null).Run(300));

            typeof(LevelLoader).GetField("_gameManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(LevelLoader.Instance, GameManager.Instance);
            ClearEvents(LevelLoader.Instance);
            LevelLoader.Instance.CurrentLevelInfo = null;
            ClearEvents(BoardStateEventAggregator.Instance);
            foreach (var field in typeof(PlayerControlEventAggregator).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
            }
            var previousBuilder = Engine.SceneBuilder;
            Engine.SceneBuilder = name =>
            {
                if (name == NavigationManager.ExecutorSceneName) BuildExecutorScene();
                else if (previousBuilder != null) previousBuilder(name);
            };
        }

        private static void ClearEvents(object target)
        {
            foreach (var field in target.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(target, null);
            }
        }

        /// <summary>
        /// A new player on a new device names her castle and saves the editor's starting maze (she
        /// builds none of her own) for others to attack, as the editor's save does; saving a maze
        /// is what opens the attacks to her. Returns the device's data folder.
        /// </summary>
        private static string NewPlayerSavesMaze(string castleName, string serverFolder = null)
        {
            string folder = NewFolder();
            StartOn(folder, serverFolder);
            Game.Server.SetCastleName(new SetCastleNameRequest(castleName));
            LevelLoader.Instance.SetLevelEditToPlay(LevelLoader.Instance.GetLevelToEdit());
            AssertNoErrors();
            return folder;
        }

        /// <summary>
        /// The player taps Attack in the level map's panel of game types; the executor scene loads
        /// and shows the opponent.
        /// </summary>
        private static void Attack()
        {
            var panel = Child<GameTypeUiBehaviour>(new GameObject("GameTypes"), "Panel");
            panel.challangeChainImage = Child<Image>(panel.gameObject, "ChallangeChain");
            panel.challangePriceLabelImage = Child<Image>(panel.gameObject, "ChallangePrice");
            panel.challangePriceText = Child<Text>(panel.challangePriceLabelImage.gameObject, "Text");
            panel.myCastleChainImage = Child<Image>(panel.gameObject, "CastleChain");
            panel.editorChainImage = Child<Image>(panel.gameObject, "EditorChain");
            panel.princessImage = Child(panel.gameObject, "Princess");
            panel.princessWakeUpPanel = Child(panel.princessImage, "WakeUp");
            panel.princessLabelPanel = Child(panel.princessImage, "Label");
            panel.princessTimer = Child<WaitingTimer>(panel.princessLabelPanel, "Timer");
            panel.princessTimer.Timer = Child<Text>(panel.princessTimer.gameObject, "Text");
            panel.princessReady = Child(panel.princessImage, "Ready");
            panel.moneyImage = Child<Image>(panel.gameObject, "Money");
            Engine.Step();

            panel.Challange();
            Engine.Step(3);
        }

        // ---- the executor scene, as its scene file holds it ------------------------------------

        private static void BuildExecutorScene()
        {
            var cameraObject = new GameObject("Main Camera");
            cameraObject.AddComponent<Camera>().orthographicSize = 6;
            cameraObject.AddComponent<PassageBoardCameraBehavior>();

            var uiObject = new GameObject("UiManager");
            var ui = uiObject.AddComponent<UiManager>();
            ui.canvas = new GameObject("Canvas").AddComponent<Canvas>();
            new GameObject("LoadingUi").AddComponent<LoadingUiBehaviour>().transform.SetParent(ui.canvas.transform, false);
            var playOnline = Engine.CreatePrefab("PlayOnlineUi");
            ui.playOnlineUiPrefab = playOnline;
            var playOnlineUi = playOnline.AddComponent<PlayOnlineUiBehaviour>();
            playOnlineUi.PlayerName = Child(playOnline, "PlayerName").AddComponent<Text>();
            playOnlineUi.PlayerRating = Child(playOnline, "PlayerRating").AddComponent<Text>();
            playOnlineUi.PlayButton = Child(playOnline, "PlayButton");
            playOnlineUi.PlayButtonText = Child(playOnlineUi.PlayButton, "Text").AddComponent<Text>();
            playOnlineUi.SkipButton = Child(playOnline, "SkipButton");
            playOnlineUi.SkipButtonText = Child(playOnlineUi.SkipButton, "Text").AddComponent<Text>();
            playOnlineUi.SkipCost = Child(playOnlineUi.SkipButton, "Cost").AddComponent<Text>();

            AddPopups(ui);
            AddLevelPassScreens(ui);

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
            spawner.exitPrefab.AddComponent<BoxCollider2D>();
            spawner.exitPrefab.AddComponent<Animator>();
            spawner.exitPrefab.AddComponent<AudioSource>();
            spawner.exitPrefab.AddComponent<ExitBoardObjectBehavior>();
            var builder = board.AddComponent<BoardBuilderBehavior>();

            var executor = new GameObject("BoardExecutor").AddComponent<BoardExecutorBehavior>();
            executor.boardBuilderBehavior = builder;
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

        /// <summary>
        /// The HUD's score indicator, the reward doors and the summary of a passed level.
        /// </summary>
        private static void AddLevelPassScreens(UiManager ui)
        {
            var score = Child<ScoreIndicatorBehavior>(ui.canvas.gameObject, "ScoreIndicator");
            score.Body = Child(score.gameObject, "Body");
            score.ShowLeaderboardsButton = Child<Button>(score.gameObject, "Leaderboards");
            score.AttackScoreText = Child<Text>(score.gameObject, "AttackScore");
            score.DefenseScoreText = Child<Text>(score.gameObject, "DefenseScore");

            var rewardPrefab = Engine.CreatePrefab("LevelPassReward");
            var reward = rewardPrefab.AddComponent<LevelPassRewardUiBehavior>();
            var door = Engine.CreatePrefab("RewardDoor").AddComponent<RewardDoorBehavior>();
            door.gameObject.AddComponent<Animator>();
            door.Canvas = door.gameObject.AddComponent<Canvas>();
            door.RectTransform = door.gameObject.AddComponent<RectTransform>();
            door.PrincessIcon = Child<Image>(door.gameObject, "Princess");
            door.AlternatePrincess = Child<Image>(door.gameObject, "AlternatePrincess");
            door.GemIcon = Child(door.gameObject, "Gem");
            door.CoinsIcon = Child(door.gameObject, "Coins");
            door.Value = Child<Text>(door.gameObject, "Value");
            door.GlowFx = Child(door.gameObject, "Glow");
            door.SelectedIcon = Child(door.gameObject, "Selected");
            reward.RewardDoorUiPrefab = door;
            reward.DoorPanel1Transform = Child<RectTransform>(rewardPrefab, "Doors1");
            reward.DoorPanel2Transform = Child<RectTransform>(rewardPrefab, "Doors2");
            reward.ChooseDoorsTitle = Child(rewardPrefab, "ChooseDoors");
            reward.ChooseDoorsTitleText = Child<Text>(reward.ChooseDoorsTitle, "Text");
            reward.PrincessRewardTitle = Child(rewardPrefab, "PrincessTitle");
            reward.PrincessRewardTitleText = Child<Text>(reward.PrincessRewardTitle, "Text");
            reward.GemRewardTitle = Child(rewardPrefab, "GemTitle");
            reward.GemRewardTitleText = Child<Text>(reward.GemRewardTitle, "Text");
            reward.CoinsRewardTitle = Child(rewardPrefab, "CoinsTitle");
            reward.CoinsRewardTitleText = Child<Text>(reward.CoinsRewardTitle, "Text");
            reward.AcceptButton = Child(rewardPrefab, "Accept");
            reward.WakeUpButton = Child(rewardPrefab, "WakeUp");
            reward.WakeUpButton.AddComponent<RectTransform>();
            reward.WakeUpButton.AddComponent<Canvas>();
            reward.TryAgainButton = Child(rewardPrefab, "TryAgain");
            reward.TryAgainGemCost = Child(reward.TryAgainButton, "GemCost");
            reward.TryAgainCoinsCost = Child(reward.TryAgainButton, "CoinsCost");
            reward.TryAgainGemCostText = Child<Text>(reward.TryAgainGemCost, "Text");
            reward.TryAgainCoinsCostText = Child<Text>(reward.TryAgainCoinsCost, "Text");
            reward.OpenPrincessDoorFxPrefab = Engine.CreatePrefab("OpenPrincessDoorFx");
            reward.OpenPrincessDoorFxPrefab.AddComponent<DoorFxScalerBehavior>();
            var collectFx = Engine.CreatePrefab("CollectScoreFx").AddComponent<Passage.Assets.Scripts.Fx.CollectScoreFxBehavior>();
            collectFx.Source = Child(collectFx.gameObject, "Source").transform;
            collectFx.Target = Child(collectFx.gameObject, "Target").transform;
            reward.CollectAttackScoreFxPrefab = collectFx;
            ui.levelPassRevardUIPrefab = rewardPrefab;

            var summaryPrefab = Engine.CreatePrefab("LevelPassSummary");
            summaryPrefab.AddComponent<Animator>();
            var summary = summaryPrefab.AddComponent<LevelPassSummaryUiBehaviour>();
            summary.Title = Child<Text>(summaryPrefab, "Title");
            summary.Score = Child<Text>(summaryPrefab, "Score").gameObject.AddComponent<IncrementTextBehaviour>();
            summary.ExperienceScore = Child<Text>(summaryPrefab, "Experience").gameObject.AddComponent<IncrementTextBehaviour>();
            summary.CoinsScore = Child<Text>(summaryPrefab, "Coins").gameObject.AddComponent<IncrementTextBehaviour>();
            summary.ExperienceScorePanel = Child(summaryPrefab, "ExperiencePanel");
            summary.CoinsScorePanel = Child(summaryPrefab, "CoinsPanel");
            summary.BestLabel = Child(summaryPrefab, "Best");
            summary.CoinsIcon = Child<Image>(summaryPrefab, "CoinsIcon");
            summary.ExpIcon = Child<Image>(summaryPrefab, "ExpIcon");
            summary.DoubleRewardButton = Child(summaryPrefab, "DoubleReward");
            summary.RestartButton = Child(summaryPrefab, "Restart");
            summary.NextButton = Child(summaryPrefab, "Next");
            summary.leaderboardPanel = Child(summaryPrefab, "LeaderboardPanel");
            var leaderboard = Engine.CreatePrefab("Leaderboard");
            leaderboard.AddComponent<Image>();
            var board = leaderboard.AddComponent<Passage.Assets.Scripts.LevelBoard.LeaderboardUiBehaviour>();
            board.Band = Child(leaderboard, "Band");
            board.placePanel = Child(leaderboard, "Places");
            board.Button1 = Child<RectTransform>(leaderboard, "Button1");
            board.Button2 = Child<RectTransform>(leaderboard, "Button2");
            board.Button3 = Child<RectTransform>(leaderboard, "Button3");
            summary.leaderboardUiPrefab = board;
            ui.levelPassSummaryUIPrefab = summaryPrefab;
        }

        /// <summary>
        /// The popup shell and the contents the online screens open: info, question, the shop
        /// offer of the missing coins and the defense log with its row.
        /// </summary>
        private static void AddPopups(UiManager ui)
        {
            var popupPrefab = Engine.CreatePrefab("Popup");
            popupPrefab.AddComponent<RectTransform>();
            var popup = popupPrefab.AddComponent<UiPopupBehavior>();
            popup.Canvas = popupPrefab.AddComponent<Canvas>();
            popup.WindowTransform = Child<RectTransform>(popupPrefab, "Window");
            popup.Header = Child(popupPrefab, "Header");
            popup.HeaderText = Child<Text>(popupPrefab, "HeaderText");
            popup.HeaderImage = Child<Image>(popupPrefab, "HeaderImage");
            popup.AlternateHeader = Child(popupPrefab, "AlternateHeader");
            popup.AlternateHeaderText = Child<Text>(popupPrefab, "AlternateHeaderText");
            popup.CloseButton = Child<Button>(popupPrefab, "Close").gameObject;
            popup.Tabs = Child(popupPrefab, "Tabs");
            popup.ContentTransform = Child<RectTransform>(popupPrefab, "Content");
            popup.TabPrefab = Engine.CreatePrefab("Tab");
            var tab = popup.TabPrefab.AddComponent<UiPopupTabBehavior>();
            tab.Text = Child<Text>(popup.TabPrefab, "Text");
            tab.Button = popup.TabPrefab.AddComponent<Button>();
            tab.Image = popup.TabPrefab.AddComponent<Image>();
            ui.UiPopupPrefab = popupPrefab;

            var buttonPrefab = Engine.CreatePrefab("Button");
            var button = buttonPrefab.AddComponent<UiButtonBehavior>();
            button.Button = buttonPrefab.AddComponent<Button>();
            buttonPrefab.AddComponent<Image>();
            button.Text = Child<Text>(buttonPrefab, "Text");
            button.Sprites = new ButtonSprite[0];
            button.LabelPanel = Child(buttonPrefab, "Label");
            button.CostLabel = Child<Text>(button.LabelPanel, "Cost");
            button.GemIcon = Child(button.LabelPanel, "Gem");
            button.CoinIcon = Child(button.LabelPanel, "Coin");

            var infoPrefab = Engine.CreatePrefab("Info");
            var info = infoPrefab.AddComponent<UiInfoContentBehavior>();
            info.Text = Child<Text>(infoPrefab, "Text");
            info.Buttons = Child<RectTransform>(infoPrefab, "Buttons");
            info.Image = Child<Image>(infoPrefab, "Image");
            info.DontShowAgainPanel = Child(infoPrefab, "DontShowAgain");
            info.Princess = Child(infoPrefab, "Princess");
            info.ButtonPrefab = buttonPrefab;
            ui.UiInfoContentPrefab = infoPrefab;

            var failedPrefab = Engine.CreatePrefab("LevelFailed");
            var failed = failedPrefab.AddComponent<UiLevelFailedContentBehavior>();
            failed.ButtonPrefab = buttonPrefab;
            failed.Button = Child<RectTransform>(failedPrefab, "Button");
            failed.BoosterPanel = Child<RectTransform>(failedPrefab, "Boosters");
            var boosters = Engine.CreatePrefab("Boosters").AddComponent<Passage.Assets.Scripts.LevelBoard.LevelBoardBoosterBehavior>();
            boosters.GhostBustCount = Child<Text>(boosters.gameObject, "GhostCount");
            boosters.EnergyBoostCount = Child<Text>(boosters.gameObject, "EnergyCount");
            boosters.CoinsBoostCount = Child<Text>(boosters.gameObject, "CoinsCount");
            boosters.GhostBoostSelected = Child(boosters.gameObject, "GhostSelected");
            boosters.EnergyBoostSelected = Child(boosters.gameObject, "EnergySelected");
            boosters.CoinsBoostSelected = Child(boosters.gameObject, "CoinsSelected");
            failed.BoosterPrefab = boosters;
            ui.UiLevelFailedContentPrefab = failedPrefab;

            var shopPrefab = Engine.CreatePrefab("SingleShop");
            var shop = shopPrefab.AddComponent<Passage.Assets.Scripts.UI.Shop.UiSingleShopContentBehavior>();
            shop.Description = Child<Text>(shopPrefab, "Description");
            shop.Buttons = Child<RectTransform>(shopPrefab, "Buttons");
            shop.ButtonPrefab = buttonPrefab;
            ui.UiSingleShopContentPrefab = shopPrefab;

            var itemPrefab = Engine.CreatePrefab("DefenseLogItem");
            var item = itemPrefab.AddComponent<DefenseLogItemUiBehaviour>();
            item.playerName = Child<Text>(itemPrefab, "PlayerName");
            item.level = Child<Text>(itemPrefab, "Level");
            item.coins = Child<Text>(itemPrefab, "Coins");
            item.star1 = Child<Image>(itemPrefab, "Star1");
            item.star2 = Child<Image>(itemPrefab, "Star2");
            item.star3 = Child<Image>(itemPrefab, "Star3");
            item.princessImage = Child<Image>(itemPrefab, "Princess");
            item.revengeButton = Child<Button>(itemPrefab, "Revenge");
            item.watchButton = Child<Button>(itemPrefab, "Watch");
            // The look is shown only for rows scrolled into view (OnScrollViewChanged).
            item.player = Child(itemPrefab, "Player");
            item.player.SetActive(false);
            item.customization = item.player.AddComponent<PlayerBoardObjectCustomLookBehavior>();
            item.customization.ModelColorizedParts = new PlayerModelColorizedParts();
            item.customization.ModelUp = new PlayerModelUp();
            item.customization.ModelHorizontal = new PlayerModelHorizontal();
            item.customization.ModelDown = new PlayerModelDown();

            var logPrefab = Engine.CreatePrefab("DefenseLog");
            var log = logPrefab.AddComponent<UiDefenseLogContentBehavior>();
            log.content = Child<RectTransform>(logPrefab, "Content").gameObject;
            log.itemsPlaceholder = Child(log.content, "Items");
            log.itemPrefab = itemPrefab;
            log.mazeRankInfoPanel = Child(logPrefab, "MazeRank");
            log.defenceLogPanel = Child(logPrefab, "Log");
            ui.UiDefenseLogContentPrefab = logPrefab;
        }

        private static T Child<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        /// <summary>The level map's UI, as its scene holds it: a UiManager on the root canvas.</summary>
        private static UiManager BuildLevelMapUi()
        {
            var root = new GameObject("UiManager");
            var ui = root.AddComponent<UiManager>();
            ui.canvas = root.AddComponent<Canvas>();
            AddPopups(ui);
            Engine.Step();
            return ui;
        }

        private static JsonObject ServerProfile(string profileId)
        {
            return JsonNode.Parse(BrainCloudServer.Instance.GetProfileJson(profileId)).AsObject();
        }

        private static long Statistic(string profileId, string name)
        {
            return ServerProfile(profileId)["statistics"][name].GetValue<long>();
        }

        // ---- tests -----------------------------------------------------------------------------

        [Fact]
        public void AttackGetsAnotherPlayersMazeAndPassingReportsTheResultAndReward()
        {
            string defender = NewPlayerSavesMaze("Castle Defender");
            string defenderId = Game.Server.Data.ProfileId;
            NewPlayerSavesMaze("Castle Attacker", defender);
            string attackerId = Game.Server.Data.ProfileId;

            Attack();
            var level = (OnlineLevelInfo)LevelLoader.Instance.CurrentLevelInfo;
            var preview = PlayOnlineUiBehaviour.Current;
            Assert.True(preview.gameObject.activeSelf);
            Assert.Equal(defenderId, level.Player.PlayerId);
            Assert.Equal("Castle Defender", preview.PlayerName.text);
            Assert.True(preview.SkipButton.activeSelf);

            bool princess = PlayAndPass();

            AssertNoErrors();
            Assert.True(UiManager.Instance.LevelPassSummaryUi.gameObject.activeSelf);
            Assert.Equal(1, Statistic(attackerId, "ATTACK_WIN"));
            Assert.Equal(1, Statistic(defenderId, "DEFENSE_LOSS"));
            Assert.Equal(princess ? 1 : 0, Statistic(defenderId, "DEFENSE_LOSS_PRINCESS"));
            Assert.Equal(Statistic(attackerId, "AttackScore"), Game.PlayerStatistics.AttackScore);
            Assert.True(Game.Store.GetCoinsBalance() > 0);
            Assert.Equal(Game.Store.GetCoinsBalance(), ServerProfile(attackerId)["coins"].GetValue<long>());
        }

        /// <summary>
        /// The attacker taps Play on the opponent screen, takes a step, reaches the exit (the
        /// board's pass event), opens the reward door and accepts. True when the door held a
        /// princess.
        /// </summary>
        private static bool PlayAndPass()
        {
            PlayOnlineUiBehaviour.Current.UE_Play();
            Engine.Step(3);
            PlayerControllerBehavior.Current.Move(Vector2.right);
            Engine.Step(15);
            BoardStateEventAggregator.Instance.RaisePlayerSucceededToPass();
            Engine.Step(40);
            var doors = UiManager.Instance.LevelPassRewardUi;
            var door = doors.DoorPanel1Transform.GetComponentInChildren<RewardDoorBehavior>();
            door.UE_OnDoorButtonClicked();
            doors.UE_OnAcceptButtonClicked();
            Engine.Step(3);
            return door.PrincessIcon.gameObject.activeSelf;
        }

        /// <summary>
        /// A player past the tutorial's free attack (its story step AttackIsNotFree), with the
        /// coins of the given number of attacks.
        /// </summary>
        private static int PastTheFreeAttackWithCoinsFor(int attacks)
        {
            MainStoryProvider.PersistentContext.Output.AttackExplanation.AttackIsNotFree = true;
            int cost = Game.Config.CoinCostForSkipOnlineLevel;
            Game.Store.GiveCoins(cost * attacks, ResourceItemType.Shop, "coins");
            return cost;
        }

        [Fact]
        public void SkipWithoutEnoughCoinsIsRefusedAndTheOpponentStays()
        {
            string defender = NewPlayerSavesMaze("Castle Defender");
            NewPlayerSavesMaze("Castle Attacker", defender);
            string attackerId = Game.Server.Data.ProfileId;
            int cost = PastTheFreeAttackWithCoinsFor(1);
            Attack();
            var level = LevelLoader.Instance.CurrentLevelInfo;

            PlayOnlineUiBehaviour.Current.UE_Skip();
            Engine.Step(3);

            AssertNoErrors();
            Assert.True(cost > 0);
            Assert.Equal(0, Game.Store.GetCoinsBalance());
            Assert.Same(level, LevelLoader.Instance.CurrentLevelInfo);
            Assert.Equal(0, Statistic(attackerId, "ATTACK_SKIPPED"));
            Assert.NotNull(UiManager.Instance.GetOpenedPopup());
        }

        [Fact]
        public void SkipWithCoinsChargesTheCostAndBringsAnotherOpponent()
        {
            string first = NewPlayerSavesMaze("Castle One");
            string second = NewPlayerSavesMaze("Castle Two", first);
            NewPlayerSavesMaze("Castle Attacker", second);
            string attackerId = Game.Server.Data.ProfileId;
            PastTheFreeAttackWithCoinsFor(2);
            Attack();
            var skipped = (OnlineLevelInfo)LevelLoader.Instance.CurrentLevelInfo;

            PlayOnlineUiBehaviour.Current.UE_Skip();
            Engine.Step(3);

            AssertNoErrors();
            var next = (OnlineLevelInfo)LevelLoader.Instance.CurrentLevelInfo;
            Assert.NotEqual(skipped.Player.PlayerId, next.Player.PlayerId);
            Assert.NotEqual(skipped.PlaybackStreamId, next.PlaybackStreamId);
            Assert.Equal(next.Player.PlayerName, PlayOnlineUiBehaviour.Current.PlayerName.text);
            Assert.Equal(0, Game.Store.GetCoinsBalance());
            Assert.Equal(1, Statistic(attackerId, "ATTACK_SKIPPED"));
            Assert.Equal(1, Statistic(skipped.Player.PlayerId, "DEFENSE_SKIPPED"));
        }

        /// <summary>
        /// A new attacker (who saves a maze of her own) attacks the defender's maze and passes it.
        /// Returns the attacker's device folder, which holds the server's latest data.
        /// </summary>
        private static string AttackedAndBack(string defender, out string attackerId)
        {
            string attacker = NewPlayerSavesMaze("Castle Attacker", defender);
            attackerId = Game.Server.Data.ProfileId;
            Attack();
            PlayAndPass();
            AssertNoErrors();
            return attacker;
        }

        [Fact]
        public void DefenseLogListsTheAttackOnTheMazeAndMarksItWatched()
        {
            string defender = NewPlayerSavesMaze("Castle Defender");
            string attacker = AttackedAndBack(defender, out string attackerId);
            StartOn(defender, attacker);
            var ui = BuildLevelMapUi();

            var streams = Game.DefenseLog.GetAllStreams();
            var log = (UiDefenseLogContentBehavior)ui.ShowDefenseLogUi(streams, null);
            Engine.Step();

            AssertNoErrors();
            var entry = Assert.Single(streams);
            Assert.Equal(attackerId, entry.Key.InitiatingPlayerId);
            Assert.Equal(PlaybackStreamState.Watched, entry.Value);
            Assert.True(Game.DefenseLog.CanShowDefenseLog);
            Assert.Equal(1, Game.DefenseStatistics.SuccessfulAttacks);
            var row = log.itemsPlaceholder.GetComponentInChildren<DefenseLogItemUiBehaviour>();
            Assert.Equal("Castle Attacker", row.playerName.text);
            Assert.True(row.watchButton.interactable);
            Assert.True(row.revengeButton.interactable);
        }

        [Fact]
        public void RevengeFromTheDefenseLogAttacksTheAttackersMaze()
        {
            string defender = NewPlayerSavesMaze("Castle Defender");
            string attacker = AttackedAndBack(defender, out string attackerId);
            StartOn(defender, attacker);
            var ui = BuildLevelMapUi();
            var log = (UiDefenseLogContentBehavior)ui.ShowDefenseLogUi(Game.DefenseLog.GetAllStreams(), null);
            Engine.Step();
            var row = log.itemsPlaceholder.GetComponentInChildren<DefenseLogItemUiBehaviour>();

            row.Revenge();
            Engine.Step(3);

            AssertNoErrors();
            var level = (OnlineLevelInfo)LevelLoader.Instance.CurrentLevelInfo;
            Assert.Equal(LevelType.Revenge, LevelLoader.Instance.LevelType);
            Assert.Equal(attackerId, level.Player.PlayerId);
            Assert.Equal(PlayOnlineUiType.Revenge, PlayOnlineUiBehaviour.Current.Type);
            Assert.False(PlayOnlineUiBehaviour.Current.SkipButton.activeSelf);
            Assert.Equal(PlaybackStreamState.Revanged, Assert.Single(Game.DefenseLog.GetAllStreams()).Value);
        }

        [Fact]
        public void WatchingAnEntryReplaysTheAttackOnTheOwnMaze()
        {
            string defender = NewPlayerSavesMaze("Castle Defender");
            string attacker = AttackedAndBack(defender, out string attackerId);
            StartOn(defender, attacker);
            var ui = BuildLevelMapUi();
            var log = (UiDefenseLogContentBehavior)ui.ShowDefenseLogUi(Game.DefenseLog.GetAllStreams(), null);
            Engine.Step();
            var row = log.itemsPlaceholder.GetComponentInChildren<DefenseLogItemUiBehaviour>();

            row.Replay();
            Engine.Step(3);

            AssertNoErrors();
            var replay = Assert.IsType<ReplayLevelInfo>(LevelLoader.Instance.CurrentLevelInfo);
            Assert.Equal(CommonConstant.PlayerLevel, replay.LevelComplex.LevelId);
            Assert.Equal(attackerId, PlaybackStreamItemProvider.Value.InitiatingPlayerId);
            Assert.NotEmpty(PlaybackStreamItemProvider.Value.Summary.PlayerActionHistory);
        }

        [Fact]
        public void AttackWithoutCoinsForItIsRefusedAndReturnsToTheMap()
        {
            string defender = NewPlayerSavesMaze("Castle Defender");
            NewPlayerSavesMaze("Castle Attacker", defender);
            PastTheFreeAttackWithCoinsFor(0);

            Attack();
            var refusal = UiManager.Instance.GetOpenedPopup();
            refusal.CloseButton.GetComponent<Button>().onClick.Invoke();
            Engine.Step(3);

            AssertNoErrors();
            Assert.NotNull(refusal);
            Assert.Null(LevelLoader.Instance.CurrentLevelInfo);
            Assert.Equal(0, Game.Store.GetCoinsBalance());
            Assert.Equal("LevelBoardScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void SavingANewMazeRemovesTheDefenseLogOfTheOldOne()
        {
            string defender = NewPlayerSavesMaze("Castle Defender");
            string attacker = AttackedAndBack(defender, out string attackerId);
            StartOn(defender, attacker);

            LevelLoader.Instance.SetLevelEditToPlay(LevelLoader.Instance.GetLevelToEdit());

            AssertNoErrors();
            Assert.Equal(PlaybackStreamState.Removed, Assert.Single(Game.DefenseLog.GetAllStreams()).Value);
            StartOn(defender);
            Assert.False(Game.DefenseLog.HasAnyDefenseLog);
        }

        [Fact]
        public void AfterTheTutorialsAttackTheDefenseLogShowsItsMadeUpEntryFirst()
        {
            StartOn(NewFolder());
            new FakeAttackLevelPassed().WithContext(MainStoryProvider.Instance.Host.Context).Execute();
            var ui = BuildLevelMapUi();

            // The level map shows the tutorial's log with no streams of the server.
            var log = (UiDefenseLogContentBehavior)ui.ShowDefenseLogUi(null, null);
            Engine.Step();

            AssertNoErrors();
            var row = Assert.Single(log.itemsPlaceholder.GetComponentsInChildren<DefenseLogItemUiBehaviour>());
            var fake = MainStoryProvider.PersistentContext.Output.DefenseLogExplanation.Data;
            Assert.Equal(fake.PlayerName, row.playerName.text);
            Assert.Equal("100", row.coins.text);
            Assert.True(row.watchButton.interactable);
            Assert.True(row.revengeButton.interactable);
        }

        [Fact]
        public void LeavingAFailedAttackReportsTheLossAndADefenseWin()
        {
            string defender = NewPlayerSavesMaze("Castle Defender");
            string defenderId = Game.Server.Data.ProfileId;
            NewPlayerSavesMaze("Castle Attacker", defender);
            string attackerId = Game.Server.Data.ProfileId;
            Attack();
            PlayOnlineUiBehaviour.Current.UE_Play();
            Engine.Step(3);
            // The board's fail (the player died), then the player leaves the failed popup.
            BoardStateEventAggregator.Instance.RaisePlayerFailedToPass(false);
            Engine.Step(50);

            UiManager.Instance.GetOpenedPopup().CloseButton.GetComponent<Button>().onClick.Invoke();
            Engine.Step(3);

            AssertNoErrors();
            Assert.Equal(1, Statistic(attackerId, "ATTACK_LOSS"));
            Assert.Equal(1, Statistic(defenderId, "DEFENSE_WIN"));
            Assert.Equal(BrainCloudServer.DefenseWinPoints, Statistic(defenderId, "DefenseScore"));
            Assert.Equal("LevelBoardScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheTutorialsForcedAttackPlaysTheFakeLevelAndReportsItsPassWithTheReward()
        {
            NewPlayerSavesMaze("Castle Attacker");
            string attackerId = Game.Server.Data.ProfileId;
            // The editor tutorial's approval forces the first attack.
            new LevelApproved().WithContext(MainStoryProvider.Instance.Host.Context).Execute();

            Attack();
            var level = Assert.IsType<FakeOnlineLevelInfo>(LevelLoader.Instance.CurrentLevelInfo);
            PlayAndPass();

            AssertNoErrors();
            Assert.Equal(LevelType.FakeOnlineAttack, level.LevelType);
            Assert.Equal("FakeOnline_Level_0", level.LevelComplex.LevelId);
            Assert.Equal(level.Player.PlayerName, PlayOnlineUiBehaviour.Current.PlayerName.text);
            Assert.True(UiManager.Instance.LevelPassSummaryUi.gameObject.activeSelf);
            // CompleteFakeOnlineLevel gives the reward on the device and reports the win; its
            // coins reach the server with the next economy sync.
            Assert.True(Game.Store.GetCoinsBalance() > 0);
            Assert.Equal(1, Statistic(attackerId, "ATTACK_WIN"));
            Assert.Equal(Statistic(attackerId, "AttackScore"), Game.PlayerStatistics.AttackScore);
        }
    }
}
