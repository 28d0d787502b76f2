/*
 * Tests of the level map scene: the castles, the level details popup, playing with or without
 * lives, daily rewards, world unlocks, boosters, leaderboards and interstitials. Each test starts
 * a new game with Player.StartGame, and most then build the map scene's objects with
 * LevelBoardScene.Build and step frames so their Awake and Start run. Tests act through the
 * handlers a tap reaches, then check GameManager's state and which popups are open. Levels are
 * passed with Complete, without the executor scene. Errors logged after the map is built are
 * collected in _errors, and most tests require it to be empty.
 */
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.LevelBoard;
using Passage.Assets.Scripts.LevelBoard.CameraWork;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.Shop;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;

namespace Passage.Tests
{
    public class LevelMapTests
    {
        /// <summary>
        /// Set only when the map is built, so it stays null in tests that never build it.
        /// </summary>
        private List<string> _errors;

        private static GameManager Game
        {
            get { return GameManager.Instance; }
        }

        /// <summary>
        /// A new player starts the game; the level map's objects are built in the loaded scene as
        /// its scene file would hold them, and their Awake and Start run.
        /// </summary>
        private void StartOnTheMap()
        {
            // The game is started first, so the map's scripts read the new player's state.
            Player.StartGame();
            StartOnTheMapAfterStart();
        }

        /// <summary>
        /// Kept apart from StartGame, so a test can change the saved state between the start and
        /// the building of the map.
        /// </summary>
        private void StartOnTheMapAfterStart()
        {
            _errors = Scenes.LogErrors();
            LevelBoardScene.Build();
            // Ten frames let the map's Awake, Start and first updates run before the test acts.
            Engine.Step(10);
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a level id the map has no castle
        /// for.
        /// </summary>
        private static LevelBoardItemBehaviour Castle(string levelId)
        {
            return LevelBoardMapBehaviour.Current.LevelBoardItemsDictionary[levelId];
        }

        /// <summary>The player taps a castle and the level's details open.</summary>
        private static LevelBoardDetailsUiBehaviour OpenDetails(string levelId)
        {
            // One frame lets the details popup open before UiManager's reference to it is
            // returned.
            Castle(levelId).ShowLevelItemDetalis();
            Engine.Step();
            return UiManager.Instance.LevelDetailsUi;
        }

        /// <summary>
        /// Returns null both when no object of the type exists and when it exists but UiManager
        /// does not count it as active.
        /// </summary>
        private static T Open<T>() where T : Component, IUiObject
        {
            var content = Object.FindObjectOfType<T>();
            return content != null && UiManager.Instance.IsActive(content) ? content : null;
        }

        /// <summary>A level is played and passed as the level-complete path records it.</summary>
        private static void Complete(int levelNumber, int stars, int score)
        {
            // Start and then EndWithSuccess record the pass with its stars and score, with no
            // executor scene loaded.
            var levelId = Game.Level.GetLevelIdByNumber(levelNumber);
            Game.Level.Start(levelId);
            Game.Level.EndWithSuccess(levelId, stars, score);
        }

        /// <summary>
        /// The castles follow the level manager's order, with 90 in all. Only the first castle
        /// starts active and selected, and level 1's layout read from storage has 15 fields.
        /// </summary>
        [Fact]
        public void MapListsTheLevelManagersLevelsWithTheShippedLayoutInStorage()
        {
            StartOnTheMap();

            var castles = LevelBoardMapBehaviour.Current.LevelBoardItemsList;
            Assert.Equal(Game.Level.GetLevels().Select(l => l.Id), castles.Select(c => c.Level.Id));
            Assert.Equal(90, castles.Count);
            Assert.True(castles[0].IsSelected && castles[0].IsActive);
            Assert.False(castles[1].IsActive);
            Assert.Equal(15, Game.Level.GetOfflineLevel("World_1_Level_1").Level.LevelDefinition.FieldLevelObjects.Length);
            Assert.Empty(_errors);
        }

        [Fact]
        public void PlayedLevelShowsItsStarsOnTheMapAndItsScoreInTheDetailsAfterItIsCompleted()
        {
            StartOnTheMap();
            // After each later load of the map scene, its objects are built again, as the scene
            // file would do.
            Engine.SceneBuilder = name => { if (name == NavigationManager.LevelBoardSceneName) LevelBoardScene.Build(); };
            OpenDetails("World_1_Level_1").PlayLevel();
            Engine.Step();

            Complete(1, 2, 1234);
            Game.Navigation.LoadLevelBoard();
            // The map animates the stars won (up to 2 s), then moves on to the next level.
            Engine.Step(90);

            var stars = Castle("World_1_Level_1").starPanel;
            Assert.True(stars.Star1.gameObject.activeSelf && stars.Star2.gameObject.activeSelf);
            Assert.False(stars.Star3.gameObject.activeSelf);
            Assert.True(Castle("World_1_Level_2").IsActive && Castle("World_1_Level_2").IsSelected);
            var details = OpenDetails("World_1_Level_1");
            Assert.Equal("1234", details.score.text);
            Assert.True(details.star2.gameObject.activeSelf);
            Assert.False(details.star3.gameObject.activeSelf);
            Assert.Empty(_errors);
        }

        /// <summary>
        /// With lives, Play loads the executor scene and no other, with the level type Offline. The
        /// loader then answers with level 1's layout, and no life has been taken yet.
        /// </summary>
        [Fact]
        public void PlayWithLivesAsksForTheExecutorWithTheChosenLevel()
        {
            StartOnTheMap();
            var loaded = new List<string>();
            SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
            int lives = Game.Store.GetLivesBalance();

            OpenDetails("World_1_Level_1").PlayLevel();
            Engine.Step();

            Assert.Equal(new[] { NavigationManager.ExecutorSceneName }, loaded);
            Assert.Equal(LevelType.Offline, LevelLoader.Instance.LevelType);
            Assert.Null(Open<UiOutOfLifeContentBehavior>());
            // The executor scene asks the loader for the level, and gets the shipped layout.
            OfflineLevelInfo level = null;
            // The level is read right after LoadLevel returns, so the handler is expected to run
            // during that call.
            LevelLoader.Instance.LevelLoaded += (sender, e) => level = (OfflineLevelInfo)e.BaseLevelInfo;
            LevelLoader.Instance.LoadLevel();
            Assert.Equal("World_1_Level_1", level.Level.Id);
            Assert.Equal(15, level.LevelComplex.Level.LevelDefinition.FieldLevelObjects.Length);
            Assert.Equal(lives, Game.Store.GetLivesBalance());
            Assert.Empty(_errors);
        }

        /// <summary>
        /// A level started in the executor and never finished costs one life on the next start. A
        /// second restart takes nothing more.
        /// </summary>
        [Fact]
        public void LevelStartedAndLeftUnfinishedCostsALifeAtTheNextStart()
        {
            StartOnTheMap();
            int lives = Game.Store.GetLivesBalance();
            OpenDetails("World_1_Level_1").PlayLevel();
            Engine.Step();
            OfflineLevelInfo level = null;
            LevelLoader.Instance.LevelLoaded += (sender, e) => level = (OfflineLevelInfo)e.BaseLevelInfo;
            LevelLoader.Instance.LoadLevel();
            // The executor starts the level; then the player quits the game.
            level.StartLevel();

            // Restart stands for quitting and opening the game again.
            Player.Restart();

            Assert.Equal(lives - 1, Game.Store.GetLivesBalance());
            Player.Restart();
            Assert.Equal(lives - 1, Game.Store.GetLivesBalance());
        }

        /// <summary>
        /// With all lives taken, Play opens the out-of-lives popup, loads no scene and leaves no
        /// level chosen to play.
        /// </summary>
        [Fact]
        public void PlayWithoutLivesOpensTheOutOfLivesPopupAndStaysOnTheMap()
        {
            StartOnTheMap();
            var loaded = new List<string>();
            SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
            Game.Store.TakeLives(Game.Store.GetLivesBalance(), ResourceItemType.Level, "lost");

            OpenDetails("World_1_Level_1").PlayLevel();
            Engine.Step();

            Assert.NotNull(Open<UiOutOfLifeContentBehavior>());
            Assert.Empty(loaded);
            Assert.Null(Game.Level.GetCurrentLevelIdToPlay());
            Assert.Empty(_errors);
        }

        /// <summary>
        /// The story's flags are set and a claim 25 hours ago is saved before the map is built, so
        /// the map opens with the popup. The reward is the day-one multiplier times the coins, with
        /// the int cast dropping any fraction: for example, 100 × 1.5 gives 150. Claiming adds it,
        /// closes the popup and leaves no reward pending.
        /// </summary>
        [Fact]
        public void DailyRewardPopupOpensADayAfterTheLastClaimAndItsClaimAddsItsCoins()
        {
            Player.StartGame();
            // The story turns the daily reward on after the defense log's tutorial, which comes
            // after the offer of the reward for a maze (10 failed rival attacks).
            MainStoryProvider.PersistentContext.Output.DailyRewardingEnabled = true;
            MainStoryProvider.PersistentContext.Output.EditorExplanation.NumberOfFailedRivalAttacksNeededForReward = 10;
            // The last claim was a day ago; the start reads it.
            Game.Storage.SetStorageValue("DailyRewarding_LastDailyRewarded", Game.Time.GetServerTime().AddHours(-25));
            // Initialize rereads the saved time, as the start would.
            Game.DailyRewarding.Initialize();
            int coins = Game.Store.GetCoinsBalance();
            int reward = (int)(Game.Config.CoinsForDailyReward * Game.Config.MultiplierForDailyReward[0]);

            StartOnTheMapAfterStart();
            var popup = Open<UiDailyRewardingContentBehavior>();
            Assert.NotNull(popup);
            Assert.Equal(reward.ToString(), popup.value.text);
            popup.claimUiButton.OnClick();

            Assert.Equal(coins + reward, Game.Store.GetCoinsBalance());
            Assert.Null(Open<UiDailyRewardingContentBehavior>());
            Assert.Null(Game.DailyRewarding.GetDailyReward());
            Assert.Empty(_errors);
        }

        /// <summary>
        /// World 2 needs 40 stars. Thirteen levels of 3 stars give 39, which is not enough, and the
        /// fourteenth brings the total to 42.
        /// </summary>
        [Fact]
        public void NextWorldUnlocksWhenTheStarsOfTheCompletedLevelsReachItsRequirement()
        {
            StartOnTheMap();
            // World 2 needs 40 stars (server config): 13 levels of 3 stars give 39.
            Assert.Equal(40, Game.Config.WorldUnlockStarsRequired[1]);
            for (int level = 1; level <= 13; level++) Complete(level, 3, 100);
            Assert.False(Game.Level.GetWorld(2).IsUnlocked);

            Complete(14, 3, 100);

            Assert.True(Game.Level.GetWorld(2).IsUnlocked);
            Assert.Equal(42, Game.Level.GetCurrentLevelStars());
            Assert.Empty(_errors);
        }

        /// <summary>
        /// A claim followed by another 25 hours later moves to the second multiplier. A claim 49
        /// hours back falls back to the first.
        /// </summary>
        [Fact]
        public void DailyRewardStreakRaisesTheMultiplierNextDayAndAGapOfTwoDaysResetsIt()
        {
            Player.StartGame();
            MainStoryProvider.PersistentContext.Output.DailyRewardingEnabled = true;
            ClaimedHoursAgo(25);
            // The popup's claim.
            Game.DailyRewarding.Reward(Game.DailyRewarding.GetDailyReward());

            ClaimedHoursAgo(25);
            var nextDay = Game.DailyRewarding.GetDailyReward();
            ClaimedHoursAgo(49);
            var afterGap = Game.DailyRewarding.GetDailyReward();

            Assert.Equal(Game.Config.MultiplierForDailyReward[1], nextDay.Multiplier);
            Assert.Equal((int)(Game.Config.CoinsForDailyReward * Game.Config.MultiplierForDailyReward[1]), nextDay.Value);
            Assert.Equal(Game.Config.MultiplierForDailyReward[0], afterGap.Multiplier);
        }

        /// <summary>The last claim was the given hours ago, as the start reads it from storage.</summary>
        private static void ClaimedHoursAgo(int hours)
        {
            // Each saved time is followed by Initialize, so GetDailyReward works from the new
            // value.
            Game.Storage.SetStorageValue("DailyRewarding_LastDailyRewarded", Game.Time.GetServerTime().AddHours(-hours));
            Game.DailyRewarding.Initialize();
        }

        /// <summary>
        /// World 2's panel shows 0 of the stars it needs and an unlock button. Paying exactly its
        /// gem price unlocks the world and hides the panel; the check for 0 gems relies on the new
        /// player holding none.
        /// </summary>
        [Fact]
        public void LockedWorldPanelShowsTheStarsToReachAndPayingItsPriceUnlocksIt()
        {
            StartOnTheMap();
            var panel = Object.FindObjectsOfType<UnlockWorldBehavior>().Single(p => p.worldNumber == 2);
            Assert.Equal("0/" + Game.Config.WorldUnlockStarsRequired[1], panel.result.text);
            Assert.True(panel.unlockButton.gameObject.activeSelf);
            int price = Game.Config.WorldUnlockCost[1];
            Game.Store.GiveGems(price, ResourceItemType.Unknown, "bought");

            panel.UnlockWorld();

            Assert.True(Game.Level.GetWorld(2).IsUnlocked);
            Assert.False(panel.gameObject.activeSelf);
            Assert.Equal(0, Game.Store.GetGemsBalance());
            Assert.Empty(_errors);
        }

        /// <summary>
        /// Levels 1 to 3 are passed before level 4's details open. With no ghost owned, tapping it
        /// opens the buy popup. Buying spends the coins given, selects the ghost, leaves the
        /// details open, and makes Play use GhostModeOffline.
        /// </summary>
        [Fact]
        public void BoosterBoughtFromTheDetailsIsSelectedAndPlayRunsTheLevelAsAGhost()
        {
            StartOnTheMap();
            for (int level = 1; level <= 3; level++) Complete(level, 3, 100);
            int price = Game.LevelBooster.GetBoosterPrice(BoosterTypes.Ghost);
            Game.Store.GiveCoins(price, ResourceItemType.Unknown, "won");
            var details = OpenDetails("World_1_Level_4");
            var boosters = details.boosterPanel.GetComponentInChildren<LevelBoardBoosterBehavior>();

            // None owned: the tap opens the buy popup, whose button buys one.
            boosters.SelectGhostBust();
            Open<UiBuyBoosterContentBehavior>().GetComponentInChildren<UiButtonBehavior>().OnClick();
            Engine.Step();

            Assert.Equal(0, Game.Store.GetCoinsBalance());
            Assert.Equal(1, Game.LevelBooster.GetGhostCount());
            Assert.True(boosters.GhostBoostSelected.activeSelf);
            Assert.Same(details, Open<LevelBoardDetailsUiBehaviour>());
            details.PlayLevel();
            Assert.Equal(LevelType.GhostModeOffline, LevelLoader.Instance.LevelType);
            Assert.Empty(_errors);
        }

        /// <summary>
        /// After 19 passes the current level is 20, so the request covers levels 6 to 20. Levels up
        /// to 15 belong to world 1 and later ones to world 2: for example, 15 maps to world 1 and
        /// 16 to world 2.
        /// </summary>
        [Fact]
        public void LevelLeaderboardsAskedForAtStartAreTheFifteenUpToTheCurrentLevel()
        {
            Player.StartGame();
            for (int level = 1; level <= 19; level++) Complete(level, 3, 100);

            // What the start sends in its request to the server.
            var ids = Game.LevelLeaderboard.GetLevelIdsForLeaderboardUpdate();

            Assert.Equal(Enumerable.Range(6, 15).Select(n => LevelManager.GetLevelId(n <= 15 ? 1 : 2, n)), ids);
        }

        /// <summary>
        /// The first opening gets the boards from the server and fills the all-time attack board
        /// with one row per item and one row for the player. Reopening after a hide, with no time
        /// passing between, must not ask the server again, and the first popup object still holds
        /// the same rows.
        /// </summary>
        [Fact]
        public void LeaderboardsComeFromTheServerAndReopeningWithinTwoHoursShowsTheStoredCopy()
        {
            StartOnTheMap();
            Leaderboard[][] loaded = null;
            int serverAnswers = 0;
            Game.Leaderboard.OnLeaderboardsLoaded += (sender, e) => loaded = e.Leaderboards;
            Game.Server.OnGetLeaderboards += (sender, e) => serverAnswers++;

            // The HUD's leaderboards button.
            var popup = (UiLeaderboardsContentBehavior)UiManager.Instance.ShowLeaderboardsUi(null);
            Engine.Step(5);

            Assert.Equal(1, serverAnswers);
            var attackAllTime = loaded[(int)LeaderboardCategory.Attack][(int)LeaderboardRotation.Never];
            Assert.Equal(Game.Server.Data.ProfileId, attackAllTime.You.PlayerId);
            Assert.Equal(attackAllTime.Items.Count, popup.ScrollView.transform.childCount);
            Assert.Equal(1, popup.YourResult.transform.childCount);

            UiManager.Instance.HideUiObject(popup);
            Engine.Step(5);
            UiManager.Instance.ShowLeaderboardsUi(null);
            Engine.Step(5);

            Assert.Equal(1, serverAnswers);
            Assert.Equal(attackAllTime.Items.Count, popup.ScrollView.transform.childCount);
            Assert.Equal(1, popup.YourResult.transform.childCount);
            Assert.Empty(_errors);
        }

        /// <summary>
        /// Once level 4 is passed, the map shows an interstitial on coming back from the third play
        /// of a level since the last one, the server's gap, and not before.
        /// </summary>
        [Fact]
        public void AnInterstitialShowsOnTheMapAfterTheServersGapOfPlays()
        {
            StartOnTheMap();
            Complete(4, 3, 100);
            int interstitials = 0;
            Game.Advertisement.OnInterstitialFinished += (sender, e) => interstitials++;
            // The map's objects are built again on each load of its scene.
            Scenes.WhenLoaded(NavigationManager.LevelBoardSceneName, LevelBoardScene.Build);

            var shownAfterPlay = new List<int>();
            for (int play = 1; play <= 3; play++)
            {
                // Each round leaves for the executor and comes back, and the count of
                // interstitials finished so far is recorded after the return.
                Game.Navigation.LoadExecutor();
                Engine.Step();
                Game.Navigation.LoadLevelBoard();
                Engine.Step(10);
                shownAfterPlay.Add(interstitials);
            }

            Assert.Empty(_errors);
            Assert.Equal(new[] { 0, 0, 1 }, shownAfterPlay);
        }

        /// <summary>
        /// The level map scene's objects: the map camera, the UI manager with the prefabs of the
        /// popups these jobs open (Prefabs.Make), the map with its castle prefabs, and the board's
        /// pop-up chain.
        /// </summary>
        private static class LevelBoardScene
        {
            /// <summary>
            /// Builds the camera, the UI manager with the map's popup prefabs, and the map with its
            /// castle, player, path and effect prefabs. It also adds six world transforms, unlock
            /// panels for worlds 2 to 6, the completed-level display with its effects, and finally
            /// the level board object.
            /// </summary>
            public static void Build()
            {
                var cameraObject = new GameObject("Main Camera");
                cameraObject.AddComponent<Camera>();
                cameraObject.AddComponent<LevelMapCameraBehavior>();

                var ui = Scenes.Ui();
                ui.levelDetailsUiPrefab = DetailsPrefab();
                ui.UiOutOfLifeContentPrefab = Prefabs.Make<UiOutOfLifeContentBehavior>("OutOfLife").gameObject;
                ui.UiDailyRewardingContentPrefab = Prefabs.Make<UiDailyRewardingContentBehavior>("DailyRewarding").gameObject;
                ui.UiPrincessLeaderboardContentPrefab = Prefabs.Make<UiLeaderboardsContentBehavior>("Leaderboards").gameObject;
                ui.UiBuyBoosterContentPrefab = Prefabs.Make<UiBuyBoosterContentBehavior>("BuyBooster").gameObject;
                ui.UiWelcomeOfferContentPrefab = Prefabs.Make<UiWelcomeOfferContentBehavior>("WelcomeOffer").gameObject;

                var mapObject = new GameObject("LevelMap");
                mapObject.AddComponent<RectTransform>();
                var map = mapObject.AddComponent<LevelBoardMapBehaviour>();
                map.levelItemPrefab = CastlePrefab("Castle");
                map.lastLevelItemPrefab = CastlePrefab("LastCastle");
                map.veryLastLevelItemPrefab = CastlePrefab("VeryLastCastle");
                map.playerPrefab = Prefabs.Make<SpriteSortingModifierBehavior>("MapPlayer").gameObject;
                map.pathMarkerPrefab = Engine.CreatePrefab("PathMarker");
                map.currentLevelFxPrefab = Engine.CreatePrefab("CurrentLevelFx").AddComponent<ParticleSystem>();
                // World w's transform is a child named "World" + w, stored at index w - 1.
                map.worldTransforms = Enumerable.Range(1, 6).Select(w => (Transform)Scenes.Child<RectTransform>(mapObject, "World" + w)).ToArray();
                for (int world = 2; world <= 6; world++)
                {
                    // Each panel is instantiated under its world's transform, and its world number
                    // is set before the next frame runs.
                    var unlockPanel = Object.Instantiate(Prefabs.Make<UnlockWorldBehavior>("UnlockWorld"), map.worldTransforms[world - 1]);
                    unlockPanel.worldNumber = world;
                }
                var display = Scenes.Child<RectTransform>(mapObject, "CompleteLevelDisplay");
                map.completeLevelDisplay = display.gameObject.AddComponent<LevelMapCompleteLevelDisplayBehaviour>();
                map.completeLevelDisplay.StandardCompletedFxPrefab = FxPrefab("StandardCompletedFx");
                map.completeLevelDisplay.BossCompletedFxPrefab = FxPrefab("BossCompletedFx");
                map.completeLevelDisplay.TrailFxPrefab = FxPrefab("TrailFx");
                map.completeLevelDisplay.UnlockedFxPrefab = FxPrefab("UnlockedFx");

                new GameObject("LevelBoard").AddComponent<LevelBoardBehaviour>();
            }

            /// <summary>
            /// The castle prefab gets a Canvas, its own RectTransform assigned to the field of that
            /// name, and a single level sprite.
            /// </summary>
            private static GameObject CastlePrefab(string name)
            {
                var castle = Prefabs.Make<LevelBoardItemBehaviour>(name);
                castle.gameObject.AddComponent<Canvas>();
                castle.RectTransform = castle.GetComponent<RectTransform>();
                castle.levelSprites = new[] { Scenes.NewSprite() };
                return castle.gameObject;
            }

            /// <summary>
            /// The details prefab carries the leaderboard and booster prefabs it instantiates.
            /// </summary>
            private static GameObject DetailsPrefab()
            {
                var details = Prefabs.Make<LevelBoardDetailsUiBehaviour>("LevelDetails");
                details.leaderboardUiPrefab = Prefabs.Make<LeaderboardUiBehaviour>("Leaderboard");
                details.boosterPrefab = Prefabs.Make<LevelBoardBoosterBehavior>("Boosters");
                return details.gameObject;
            }

            /// <summary>
            /// An effect prefab made only of a ParticleSystem.
            /// </summary>
            private static GameObject FxPrefab(string name)
            {
                var fx = Engine.CreatePrefab(name);
                fx.AddComponent<ParticleSystem>();
                return fx;
            }
        }
    }
}
