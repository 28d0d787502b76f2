/*
 * Drives the game's online attack flow end to end under xUnit: players on separate device folders
 * save mazes, attack one another, skip opponents, read the defense log, take revenge and replay
 * attacks, with results checked both on the device and in the server's profile JSON. The helpers
 * chain together: NewPlayerSavesMaze starts a device through StartOn and saves a maze, Attack
 * builds the game-type panel and taps Challange, and PlayAndPass drives the board to a pass and
 * opens a reward door. State is shared through the static _errors list, which each StartOn
 * replaces, and through GameManager.Instance, so every check reads the device started last. A
 * later device passes an earlier device's folder as serverFolder so that all of them see one
 * server's data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using BrainCloud;
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.Ftux.MainStory.Items;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.LevelCompleted;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;

namespace Passage.Tests
{
    public class OnlineTests
    {
        /// <summary>
        /// Reads GameManager.Instance on every use and never caches it, so after StartOn boots
        /// another device this property returns whatever instance is current then.
        /// </summary>
        private static GameManager Game
        {
            get { return GameManager.Instance; }
        }

        /// <summary>Errors and exceptions logged since the last start.</summary>
        private static List<string> _errors = new List<string>();

        /// <summary>
        /// The message joins every logged error with a separator line, so one failure shows them
        /// all. It sees only what was logged since the last StartOn, because StartOn replaces the
        /// list.
        /// </summary>
        private static void AssertNoErrors()
        {
            Assert.True(_errors.Count == 0, string.Join("\n----\n", _errors));
        }

        private static string NewFolder()
        {
            // Each call builds a new random name under the temp path's passage-tests directory, so
            // each call stands for a fresh device. The folder is not created here.
            return Path.Combine(Path.GetTempPath(), "passage-tests", Path.GetRandomFileName());
        }

        /// <summary>
        /// Starts the game on the device whose data folder is given (a restart when it was used
        /// before), with the server stand-in's data taken from serverFolder's device when given: all
        /// devices of a test talk to one server.
        /// </summary>
        private static void StartOn(string folder, string serverFolder = null)
        {
            Player.Boot(folder);
            // The server switch happens only when a different folder is named. Passing null, or
            // the device's own folder, keeps the server data this device already holds.
            if (serverFolder != null && serverFolder != folder)
            {
                Player.UseServerOf(serverFolder);
            }
            // The error list is replaced before RunStart so that start-up errors are captured and
            // errors from an earlier device are dropped.
            _errors = Scenes.LogErrors();
            Player.RunStart();
            // Registers Scenes.ExecutorScene for the executor scene's name before any test taps
            // Attack or Play, which load that scene.
            Scenes.WhenLoaded(NavigationManager.ExecutorSceneName, Scenes.ExecutorScene);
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
            // The castle name is set first, then the level returned by GetLevelToEdit is handed
            // straight back to SetLevelEditToPlay, which is the save the summary describes.
            Game.Server.SetCastleName(new SetCastleNameRequest(castleName));
            LevelLoader.Instance.SetLevelEditToPlay(LevelLoader.Instance.GetLevelToEdit());
            // Checked here so a broken setup fails before the calling test's own steps run.
            AssertNoErrors();
            // Callers read Game.Server.Data.ProfileId right after this returns, because Game then
            // belongs to the device just started.
            return folder;
        }

        /// <summary>
        /// The player taps Attack in the level map's panel of game types; the executor scene loads
        /// and shows the opponent.
        /// </summary>
        private static void Attack()
        {
            // The panel's serialized references are filled by hand with child objects named after
            // each field, all before the first Engine.Step, so the behaviour finds them in place
            // when it first runs.
            var panel = Scenes.Child<GameTypeUiBehaviour>(new GameObject("GameTypes"), "Panel");
            panel.challangeChainImage = Scenes.Child<Image>(panel.gameObject, "ChallangeChain");
            panel.challangePriceLabelImage = Scenes.Child<Image>(panel.gameObject, "ChallangePrice");
            panel.challangePriceText = Scenes.Child<Text>(panel.challangePriceLabelImage.gameObject, "Text");
            panel.myCastleChainImage = Scenes.Child<Image>(panel.gameObject, "CastleChain");
            panel.editorChainImage = Scenes.Child<Image>(panel.gameObject, "EditorChain");
            panel.princessImage = Scenes.Child(panel.gameObject, "Princess");
            panel.princessWakeUpPanel = Scenes.Child(panel.princessImage, "WakeUp");
            panel.princessLabelPanel = Scenes.Child(panel.princessImage, "Label");
            panel.princessTimer = Scenes.Child<WaitingTimer>(panel.princessLabelPanel, "Timer");
            panel.princessTimer.Timer = Scenes.Child<Text>(panel.princessTimer.gameObject, "Text");
            panel.princessReady = Scenes.Child(panel.princessImage, "Ready");
            panel.moneyImage = Scenes.Child<Image>(panel.gameObject, "Money");
            // One step lets the panel run before it is tapped. The three steps after Challange
            // give the executor scene and the opponent preview time to appear.
            Engine.Step();

            panel.Challange();
            Engine.Step(3);
        }

        /// <summary>The level map's UI, as its scene holds it: a UiManager on the root canvas.</summary>
        private static UiManager BuildLevelMapUi()
        {
            // One Engine.Step after creating the UiManager, so the UI has run once before a caller
            // opens panels on it.
            var ui = Scenes.Ui();
            Engine.Step();
            return ui;
        }

        private static JsonObject ServerProfile(string profileId)
        {
            // Parses the server's current profile JSON on each call, so every read reflects the
            // server state at the moment of the check.
            return JsonNode.Parse(BrainCloudServer.Instance.GetProfileJson(profileId)).AsObject();
        }

        private static long Statistic(string profileId, string name)
        {
            // Reads statistics.name as a long. A name absent from the profile makes the indexer
            // return null, and the call then throws instead of returning zero.
            return ServerProfile(profileId)["statistics"][name].GetValue<long>();
        }

        // ---- tests -----------------------------------------------------------------------------

        [Fact]
        public void AttackGetsAnotherPlayersMazeAndPassingReportsTheResultAndReward()
        {
            // The defender starts with its own server. The attacker passes the defender's folder,
            // so both devices share one server's data.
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
            // A normal attack offers Skip. The revenge test checks that the button is hidden
            // there.
            Assert.True(preview.SkipButton.activeSelf);

            bool princess = PlayAndPass();

            AssertNoErrors();
            Assert.True(UiManager.Instance.LevelPassSummaryUi.gameObject.activeSelf);
            Assert.Equal(1, Statistic(attackerId, "ATTACK_WIN"));
            Assert.Equal(1, Statistic(defenderId, "DEFENSE_LOSS"));
            // The princess statistic depends on which door was opened, so the expected value comes
            // from PlayAndPass's result.
            Assert.Equal(princess ? 1 : 0, Statistic(defenderId, "DEFENSE_LOSS_PRINCESS"));
            // The device's attack score and coin balance must match the server profile, not just
            // be set locally.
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
            // Raises the board's pass event directly after one move instead of walking the maze.
            // The 40 steps that follow let the reward doors appear.
            BoardStateEventAggregator.Instance.RaisePlayerSucceededToPass();
            Engine.Step(40);
            var doors = UiManager.Instance.LevelPassRewardUi;
            // Always opens the door in the first panel.
            var door = doors.DoorPanel1Transform.GetComponentInChildren<RewardDoorBehavior>();
            door.UE_OnDoorButtonClicked();
            doors.UE_OnAcceptButtonClicked();
            Engine.Step(3);
            // Read after accepting, from the door that was opened.
            return door.PrincessIcon.gameObject.activeSelf;
        }

        /// <summary>
        /// A player past the tutorial's free attack (its story step AttackIsNotFree), with the
        /// coins of the given number of attacks.
        /// </summary>
        private static int PastTheFreeAttackWithCoinsFor(int attacks)
        {
            // Setting this story flag makes the next attack cost coins instead of being the
            // tutorial's free one.
            MainStoryProvider.PersistentContext.Output.AttackExplanation.AttackIsNotFree = true;
            int cost = Game.Config.CoinCostForSkipOnlineLevel;
            // Grants cost × attacks coins. With 0 attacks nothing is granted, which the no-coins
            // test relies on.
            Game.Store.GiveCoins(cost * attacks, ResourceItemType.Shop, "coins");
            return cost;
        }

        [Fact]
        public void SkipWithoutEnoughCoinsIsRefusedAndTheOpponentStays()
        {
            string defender = NewPlayerSavesMaze("Castle Defender");
            NewPlayerSavesMaze("Castle Attacker", defender);
            string attackerId = Game.Server.Data.ProfileId;
            // Coins for exactly one attack: the attack spends them, so the skip that follows finds
            // a balance of 0. For example, with a cost of 50, the grant is 50, the attack takes
            // 50, and the skip needs 50 more.
            int cost = PastTheFreeAttackWithCoinsFor(1);
            Attack();
            var level = LevelLoader.Instance.CurrentLevelInfo;

            PlayOnlineUiBehaviour.Current.UE_Skip();
            Engine.Step(3);

            AssertNoErrors();
            Assert.True(cost > 0);
            Assert.Equal(0, Game.Store.GetCoinsBalance());
            // Same reference, meaning no new opponent was loaded after the refused skip.
            Assert.Same(level, LevelLoader.Instance.CurrentLevelInfo);
            Assert.Equal(0, Statistic(attackerId, "ATTACK_SKIPPED"));
            // The refusal is shown as an open popup.
            Assert.NotNull(UiManager.Instance.GetOpenedPopup());
        }

        [Fact]
        public void SkipWithCoinsChargesTheCostAndBringsAnotherOpponent()
        {
            // Three devices chained on one server: Two uses One's folder and the attacker uses
            // Two's, so the attacker's server knows both mazes and a skip has another opponent to
            // bring.
            string first = NewPlayerSavesMaze("Castle One");
            string second = NewPlayerSavesMaze("Castle Two", first);
            NewPlayerSavesMaze("Castle Attacker", second);
            string attackerId = Game.Server.Data.ProfileId;
            // Coins for two spends, the attack and the skip, so a balance of 0 afterwards shows
            // both were charged.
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
            // The skip is recorded on the defender who was skipped as well as on the attacker.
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
            // The attacker's folder is returned because its server data is the newest. The
            // defender restarts with it to see the attack.
            return attacker;
        }

        /// <summary>
        /// A defender saved her maze, another player attacked it and passed; the defender starts
        /// again and opens the defense log on the map. Returns the attack's row.
        /// </summary>
        private static DefenseLogItemUiBehaviour DefenseLogRowOfAnAttack(out string attackerId)
        {
            string defender = NewPlayerSavesMaze("Castle Defender");
            string attacker = AttackedAndBack(defender, out attackerId);
            // The defender's device is restarted with the attacker's server data.
            StartOn(defender, attacker);
            var ui = BuildLevelMapUi();
            var log = (UiDefenseLogContentBehavior)ui.ShowDefenseLogUi(Game.DefenseLog.GetAllStreams(), null);
            Engine.Step();
            // GetComponentInChildren returns the first row. These setups produce a single attack,
            // so it is that attack's row.
            return log.itemsPlaceholder.GetComponentInChildren<DefenseLogItemUiBehaviour>();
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
            // Exactly one stream exists, and showing the log leaves it in the Watched state.
            var entry = Assert.Single(streams);
            Assert.Equal(attackerId, entry.Key.InitiatingPlayerId);
            Assert.Equal(PlaybackStreamState.Watched, entry.Value);
            Assert.True(Game.DefenseLog.CanShowDefenseLog);
            Assert.Equal(1, Game.DefenseStatistics.SuccessfulAttacks);
            var row = log.itemsPlaceholder.GetComponentInChildren<DefenseLogItemUiBehaviour>();
            Assert.Equal("Castle Attacker", row.playerName.text);
            // Both buttons of the row are enabled for a passed attack.
            Assert.True(row.watchButton.interactable);
            Assert.True(row.revengeButton.interactable);
        }

        /// <summary>The coins an attack took leave the defender's full vault.</summary>
        [Fact]
        public void ATheftTakesItsCoinsFromTheFullVault()
        {
            // A fresh device whose vault is expected full. For example, a capacity of 500 leaves
            // 400 after stealing 100.
            StartOn(NewFolder());
            var capacity = Game.Vault.GetVaultCapacity();

            Game.Vault.Steal(100);

            Assert.Equal(capacity - 100, Game.Vault.GetVault().Value);
        }

        [Fact]
        public void RevengeFromTheDefenseLogAttacksTheAttackersMaze()
        {
            var row = DefenseLogRowOfAnAttack(out string attackerId);

            row.Revenge();
            Engine.Step(3);

            AssertNoErrors();
            var level = (OnlineLevelInfo)LevelLoader.Instance.CurrentLevelInfo;
            // Revenge is its own level type, aimed at the player who attacked.
            Assert.Equal(LevelType.Revenge, LevelLoader.Instance.LevelType);
            Assert.Equal(attackerId, level.Player.PlayerId);
            Assert.Equal(PlayOnlineUiType.Revenge, PlayOnlineUiBehaviour.Current.Type);
            // Unlike a normal attack, revenge hides Skip.
            Assert.False(PlayOnlineUiBehaviour.Current.SkipButton.activeSelf);
            // Taking revenge changes the stream's state to Revanged.
            Assert.Equal(PlaybackStreamState.Revanged, Assert.Single(Game.DefenseLog.GetAllStreams()).Value);
        }

        [Fact]
        public void WatchingAnEntryReplaysTheAttackOnTheOwnMaze()
        {
            var row = DefenseLogRowOfAnAttack(out string attackerId);

            row.Replay();
            Engine.Step(3);

            AssertNoErrors();
            var replay = Assert.IsType<ReplayLevelInfo>(LevelLoader.Instance.CurrentLevelInfo);
            // A replay loads the defender's own maze, CommonConstant.PlayerLevel, together with
            // the attacker's recorded action history.
            Assert.Equal(CommonConstant.PlayerLevel, replay.LevelComplex.LevelId);
            Assert.Equal(attackerId, PlaybackStreamItemProvider.Value.InitiatingPlayerId);
            Assert.NotEmpty(PlaybackStreamItemProvider.Value.Summary.PlayerActionHistory);
        }

        [Fact]
        public void AttackWithoutCoinsForItIsRefusedAndReturnsToTheMap()
        {
            string defender = NewPlayerSavesMaze("Castle Defender");
            NewPlayerSavesMaze("Castle Attacker", defender);
            // Zero attacks means zero coins after the free attack has been used.
            PastTheFreeAttackWithCoinsFor(0);

            Attack();
            // The popup is captured before its close button is invoked, so it can still be
            // asserted afterwards.
            var refusal = UiManager.Instance.GetOpenedPopup();
            refusal.CloseButton.GetComponent<Button>().onClick.Invoke();
            Engine.Step(3);

            AssertNoErrors();
            Assert.NotNull(refusal);
            // No level is loaded, and the scene returns to LevelBoardScene.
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

            // Saving the edit level again replaces the maze that was attacked.
            LevelLoader.Instance.SetLevelEditToPlay(LevelLoader.Instance.GetLevelToEdit());

            AssertNoErrors();
            // The old maze's stream is marked Removed rather than deleted from the list.
            Assert.Equal(PlaybackStreamState.Removed, Assert.Single(Game.DefenseLog.GetAllStreams()).Value);
            // Restarted without the attacker's folder, the device sees no defense log at all.
            StartOn(defender);
            Assert.False(Game.DefenseLog.HasAnyDefenseLog);
        }

        [Fact]
        public void AfterTheTutorialsAttackTheDefenseLogShowsItsMadeUpEntryFirst()
        {
            StartOn(NewFolder());
            // Runs the story step that follows the tutorial's fake attack, using the story host's
            // context.
            new FakeAttackLevelPassed().WithContext(MainStoryProvider.Instance.Host.Context).Execute();
            var ui = BuildLevelMapUi();

            // The level map shows the tutorial's log with no streams of the server.
            var log = (UiDefenseLogContentBehavior)ui.ShowDefenseLogUi(null, null);
            Engine.Step();

            AssertNoErrors();
            var row = Assert.Single(log.itemsPlaceholder.GetComponentsInChildren<DefenseLogItemUiBehaviour>());
            var fake = MainStoryProvider.PersistentContext.Output.DefenseLogExplanation.Data;
            Assert.Equal(fake.PlayerName, row.playerName.text);
            // The tutorial entry's coin amount is the fixed text "100".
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
            // Fifty steps give the failed popup time to open before its close button is invoked.
            Engine.Step(50);

            UiManager.Instance.GetOpenedPopup().CloseButton.GetComponent<Button>().onClick.Invoke();
            Engine.Step(3);

            AssertNoErrors();
            Assert.Equal(1, Statistic(attackerId, "ATTACK_LOSS"));
            Assert.Equal(1, Statistic(defenderId, "DEFENSE_WIN"));
            // The defender's score equals exactly one win's points, because this is the only
            // result recorded since the maze was saved.
            Assert.Equal(BrainCloudServer.DefenseWinPoints, Statistic(defenderId, "DefenseScore"));
            Assert.Equal("LevelBoardScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheTutorialsForcedAttackPlaysTheFakeLevelAndReportsItsPassWithTheReward()
        {
            // A single player with no other maze on the server; the forced attack uses the fake
            // level instead.
            NewPlayerSavesMaze("Castle Attacker");
            string attackerId = Game.Server.Data.ProfileId;
            // The editor tutorial's approval forces the first attack.
            new LevelApproved().WithContext(MainStoryProvider.Instance.Host.Context).Execute();

            Attack();
            // The level type is checked before playing, since PlayAndPass goes on to the reward
            // screen.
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

        [Fact]
        public void AMatchmakingPayloadKeepsItsShieldExpiryRatingAndMatchCount()
        {
            // Parses a hand-written matchmaking payload with JsonSerializer.
            var data = new JsonSerializer().Deserialize<MatchmakingReadData>(
                "{\"matchEnabled\":true,\"shieldExpiry\":1800,\"playerRating\":20,\"matchesPlayed\":3}");

            // All three fields are compared as one string, so a single failure shows every value.
            Assert.Equal("1800 20 3", $"{data.ShieldExpiry} {data.PlayerRating} {data.MatchesPlayed}");
        }
    }
}
