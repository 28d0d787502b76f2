using System;
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.LevelBoard;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.LevelCompleted;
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
        /// A new player starts the game and plays a level (Play). Returns the errors logged from
        /// the start of the level.
        /// </summary>
        private static List<string> PlayLevel(string levelId, LevelDefinitionV1 layout, int authorScore = 100, int coinsValue = 0,
            List<LevelPlayerActionHistoryInfo> recordedRun = null, bool ghostBooster = false)
        {
            Player.StartGame();
            var errors = Scenes.LogErrors();
            Play(levelId, layout, authorScore, coinsValue, recordedRun, ghostBooster);
            return errors;
        }

        /// <summary>
        /// The player taps play on a level of the map: the loader stores the level and loads the
        /// executor scene, whose objects are built here as the scene file would hold them (the
        /// board's prefabs that are written allow layouts of fields and spikes only). Returns once
        /// the board is built and ticking.
        /// </summary>
        internal static void Play(string levelId, LevelDefinitionV1 layout, int authorScore = 100, int coinsValue = 0,
            List<LevelPlayerActionHistoryInfo> recordedRun = null, bool ghostBooster = false)
        {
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

            Scenes.WhenLoaded(NavigationManager.ExecutorSceneName, Scenes.ExecutorScene);

            if (ghostBooster)
            {
                Game.LevelBooster.AddGhostBooster(1);
                BoardSelectedBoosterManager.Instance.AddBooster(BoosterTypes.Ghost);
            }

            LevelLoader.Instance.PlayOfflineLevel(null, levelId);
            Engine.Step(3);
        }

        /// <summary>
        /// A board of the given cells (x, y) with the player at start (the player always starts
        /// facing down).
        /// </summary>
        internal static LevelDefinitionV1 Layout(Int32Vector2 start, params Int32Vector2[] cells)
        {
            var fields = new List<FieldLevelObject>();
            foreach (var cell in cells) fields.Add(new FieldLevelObject { Position = cell });
            return new LevelDefinitionV1
            {
                FieldLevelObjects = fields.ToArray(),
                PlayerLevelObject = new PlayerLevelObject { Position = start, FacingDirection = Int32Vector2.Right }
            };
        }

        /// <summary>
        /// The layout with spikes that are out from the start for two seconds of every seven.
        /// </summary>
        private static LevelDefinitionV1 LayoutWithSpikesAt(Int32Vector2 spikes, Int32Vector2 start, params Int32Vector2[] cells)
        {
            var layout = Layout(start, cells);
            layout.SpikesLevelObjects = new[]
            {
                new SpikesLevelObject { Position = spikes, ActiveTimeInSeconds = 2, InActiveTimeInSeconds = 5, Level = 1 }
            };
            return layout;
        }

        /// <summary>
        /// The player walks right onto the spikes, and the engine's physics reports their collider
        /// in the player's trigger.
        /// </summary>
        private static void WalkOntoTheSpikes()
        {
            WalkOneCell(Vector2.right);
            var spikes = UnityEngine.Object.FindObjectOfType<SpikesBoardObjectBehavior>();
            Engine.SendTriggerEnter2D(PlayerBoardObjectBehavior.Current.gameObject, spikes.GetComponent<Collider2D>());
        }

        internal static Int32Vector2 Cell(int x, int y)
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
        public void AWaitThatTheReadinessCallbackStartsFiresInItsTurn()
        {
            Player.StartGame();
            var guard = ReadinessGuardProvider.ReadinessGuardBehavior;
            bool chained = false;

            guard.WaitForReadiness(() => guard.WaitForReadiness(() => chained = true));
            Engine.Step(3);

            Assert.True(chained);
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

        /// <summary>
        /// Ann signs in with Facebook and passes level 5; on Bob's device, once he signs in too,
        /// his friend Ann stands on level 6 of the map, whatever level her own summary names.
        /// </summary>
        [Fact]
        public void AFriendStandsOnTheLevelAfterTheLastSheReportedPassed()
        {
            var errors = PlayLevel(Level5, Layout(Cell(0, 0), Cell(0, 0), Cell(1, 0)), authorScore: 1500);
            LogInToFacebook("1001", "Ann");
            CollectCoinsAndPass(0);
            var annsDevice = Application.persistentDataPath;

            Player.NewDevice();
            Player.UseServerOf(annsDevice);
            Player.RunStart();
            LogInToFacebook("1002", "Bob");

            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal("World_1_Level_6", Game.Friend.GetFriends().Single().SummaryFriendData.CurrentOfflineLevel);
        }

        /// <summary>The level leaderboard's login button, the Facebook login succeeding.</summary>
        private static void LogInToFacebook(string facebookId, string name)
        {
            Facebook.Unity.FB.SetNextLoginSucceeds(facebookId, name, name + "@example.com");
            new GameObject("Leaderboard").AddComponent<LeaderboardUiBehaviour>().LoginToFacebook();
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
        public void DyingOnATrapFailsTheLevelAndCostsOneLife()
        {
            var errors = PlayLevel(Level5, LayoutWithSpikesAt(Cell(1, 0), Cell(0, 0), Cell(1, 0)));
            var lives = Game.Store.GetLivesBalance();

            WalkOntoTheSpikes();
            Engine.Step(50);

            var level = Game.Level.GetLevel(Level5);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
            Assert.Equal(lives - 1, Game.Store.GetLivesBalance());
            Assert.Equal(lives - 1, BoardHealthInfo.Instance.CurrentHealth);
            Assert.False(level.IsRunning);
            Assert.False(level.IsCompleted);
            Assert.Equal(BoardObjectActivityMode.Inactive, BoardOperationInfo.Instance.BoardObjectsActivityMode);
            Assert.IsType<UiLevelFailedContentBehavior>(UiManager.Instance.GetOpenedPopup().Content);
        }

        [Fact]
        public void TryingAgainAfterDyingRestartsTheBoardWithoutASecondLife()
        {
            var errors = PlayLevel(Level5, LayoutWithSpikesAt(Cell(1, 0), Cell(0, 0), Cell(1, 0), Cell(2, 0)));
            var lives = Game.Store.GetLivesBalance();
            WalkOntoTheSpikes();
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
        internal static void CollectCoinsAndPass(int coinsCount)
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
