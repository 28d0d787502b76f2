/*
 * Tests of the main story that runs the game's tutorial, driven through the Player helpers: start
 * on a new device, pass level 1, restart on the same device, or write an older save into
 * PlayerPrefs and then run the start. Each test then reads the names of the items that ran and the
 * persistent context's output from MainStoryProvider, and the JSON that PlayerPrefs holds under
 * the save keys. The level-1 tests also hang the executor scene's narrator and cue objects on the
 * scene load. They step the engine one frame so the story can act before the UI is checked.
 */
using System.Linq;
using GameAnalyticsSDK;
using Passage.Assets.Scripts.Ftux;
using Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue;
using Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue.AnimationCue;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.UI.Narration;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;

namespace Passage.Tests
{
    public class TutorialTests
    {
        /// <summary>
        /// Save keys by format. The start writes the V3 pair, and the tests read it back. The V1
        /// and V2 pairs are only written by tests, and are expected to be empty once the start has
        /// run.
        /// </summary>
        private const string ExecutedKeyV1 = "MainStoryExecutedStoryItems_V1--f16e-889a";
        private const string ContextKeyV1 = "MainStoryContextPersistentData_V1--f16e-889a";
        private const string ExecutedKeyV2 = "MainStoryExecutedStoryItems_V2--f16e-889a";
        private const string ContextKeyV2 = "MainStoryContextPersistentData_V2--f16e-889a";
        private const string ExecutedKeyV3 = "MainStoryExecutedStoryItems_V3--f16e-889a";
        private const string ContextKeyV3 = "MainStoryContextPersistentData_V3--f16e-889a";

        [Fact]
        public void NewPlayerRunsOnlyInitializationAndSavesIt()
        {
            Player.StartGame();

            var output = MainStoryProvider.PersistentContext.Output;
            Assert.Equal(new[] { "Initialization" }, Executed());
            // This is an exact string match, so the saved list must be compact JSON that holds
            // only Initialization. Any other item that runs on a first start fails this assertion.
            Assert.Equal("[\"Initialization\"]", PlayerPrefs.GetString(ExecutedKeyV3));
            Assert.True(output.PlayIntro);
            Assert.False(output.ExecutorExplanation.RestartLevelAllowed);
        }

        [Fact]
        public void PassingLevel1AndReturningToTheMapRunsLevel2Unlocked()
        {
            Player.StartGame();

            // Level2Unlocked is expected to run only once the level map loads again after the
            // pass, and PlayIntro is then expected to be off.
            PassLevel1AndReturnToMap();

            var output = MainStoryProvider.PersistentContext.Output;
            Assert.Equal(new[] { "Initialization", "Level2Unlocked" }, Executed());
            Assert.Contains("Level2Unlocked", PlayerPrefs.GetString(ExecutedKeyV3));
            Assert.False(output.PlayIntro);
            Assert.True(output.LevelMapExplanation.ForceToTapOnSecondLevel);
        }

        [Fact]
        public void RestartReloadsTheStoryAndRunsNoItemTwice()
        {
            Player.StartGame();
            PassLevel1AndReturnToMap();
            // Events from the first process are cleared here, so the check below sees only what
            // the restarted process records.
            GameAnalytics.RecordedEvents.Clear();

            // Restart keeps only the data folder, so the two items and the output flags asserted
            // below must come back from what the first run saved.
            Player.Restart();

            // Each item that runs reports itself to analytics as an FTUX step.
            var output = MainStoryProvider.PersistentContext.Output;
            Assert.DoesNotContain(GameAnalytics.RecordedEvents, e => e.StartsWith("design:ftux:execute:"));
            Assert.Equal(new[] { "Initialization", "Level2Unlocked" }, Executed());
            Assert.False(output.PlayIntro);
            Assert.True(output.LevelMapExplanation.ForceToTapOnSecondLevel);
        }

        [Fact]
        public void V1SaveLoadsAsV3()
        {
            Player.NewDevice();
            // The save is written after NewDevice and before RunStart. RunStart does not boot
            // again, so these values are still present when the start reads them. If they were
            // written before NewDevice, Boot would switch to a new data folder and they would be
            // lost.
            PlayerPrefs.SetString(ExecutedKeyV1, "[\"Initialization\",\"Level2Unlocked\",\"Level4Unlocked\",\"Level7Unlocked\",\"EditorOpened\"]");
            PlayerPrefs.SetString(ContextKeyV1, "{\"Input\":{},\"Output\":{\"CastleEnabled\":true,"
                + "\"ForceNotToStartWakeUpTimerUntilOpenBedroomInCastleScene\":true,\"ForceToWearRedHeadband\":true,"
                + "\"AmountOfMoneyToGiveForEditor\":10000,\"FakeDefenseLogData\":{\"ForceToTapOnRevenge\":true}}}");

            Player.RunStart();

            var output = MainStoryProvider.PersistentContext.Output;
            // The V1 list names Level7Unlocked and EditorOpened, yet the expected set has neither
            // and adds BuildingMazeChoosed, OfferRewardForBuildingMaze and ShowEditor. Loading V1
            // is therefore more than a copy of the saved names.
            Assert.Equal(new[] { "BuildingMazeChoosed", "Initialization", "Level2Unlocked", "Level4Unlocked", "OfferRewardForBuildingMaze", "ShowEditor" },
                Executed());
            Assert.True(output.CastleExplanation.CastleEnabled);
            Assert.True(output.PrincessWakeupExplanation.DisableWakeUpTimer);
            Assert.True(output.CastleExplanation.WardrobeExplanation.ForceToWearRedHeadband);
            Assert.Equal(10000, output.EditorExplanation.AmountOfMoneyToGiveForEditor);
            Assert.True(output.ExecutorExplanation.RestartLevelAllowed);
            // The V1 save has ForceToTapOnRevenge set to true, yet it must read as false after
            // loading.
            Assert.False(output.DefenseLogExplanation.Data.ForceToTapOnRevenge);
            // Both V1 keys must read as empty once the data has moved to V3.
            Assert.Equal("", PlayerPrefs.GetString(ExecutedKeyV1));
            Assert.Equal("", PlayerPrefs.GetString(ContextKeyV1));
            Assert.Contains("BuildingMazeChoosed", PlayerPrefs.GetString(ExecutedKeyV3));
        }

        [Fact]
        public void V2SaveIsMigratedToV3KeepingItsSections()
        {
            Player.NewDevice();
            PlayerPrefs.SetString(ExecutedKeyV2, "[\"Initialization\",\"Level2Unlocked\",\"Level3Unlocked\"]");
            // Unlike the flat V1 output, the V2 context already nests its values in sections. The
            // test requires every value to survive, including rank 2.
            PlayerPrefs.SetString(ContextKeyV2, "{\"Output\":{\"ExecutorExplanation\":{\"RestartLevelAllowed\":true},"
                + "\"PrincessWakeupExplanation\":{\"ForceToGivePrincess\":true,\"ForcedGivenPrincessRank\":2,\"DisableWakeUpTimer\":true}}}");

            Player.RunStart();

            var princess = MainStoryProvider.PersistentContext.Output.PrincessWakeupExplanation;
            Assert.Equal(new[] { "Initialization", "Level2Unlocked", "Level3Unlocked" }, Executed());
            Assert.True(princess.ForceToGivePrincess);
            Assert.Equal(2, princess.ForcedGivenPrincessRank);
            Assert.True(princess.DisableWakeUpTimer);
            Assert.Equal("", PlayerPrefs.GetString(ExecutedKeyV2));
            Assert.Equal("", PlayerPrefs.GetString(ContextKeyV2));
            // This is a substring check on the saved V3 context, so the rank must be written
            // compactly as an integer under this exact property name.
            Assert.Contains("\"ForcedGivenPrincessRank\":2", PlayerPrefs.GetString(ContextKeyV3));
        }

        [Fact]
        public void PlayingLevel1ShowsItsIntroNarration()
        {
            Player.StartGame();

            PlayLevel1();

            // After the level's first story item, the narrator must show the level-1 intro line
            // while the cue panel's body stays inactive.
            Assert.True(NarratorBehavior.Current.Visible);
            Assert.Equal(Texts.Ftux_Executor_Level1_A_YouWillNeverFindYourPrincess, NarratorBehavior.Current.Text.text);
            Assert.False(ExecutorFtuxNonBlockingCueBehavior.Current.Body.activeSelf);
        }

        [Fact]
        public void TappingTheLevel1IntroAwayShowsTheSwipeUpCue()
        {
            Player.StartGame();
            PlayLevel1();

            NarratorBehavior.Current.UE_Hide();
            // The next story item is expected to take effect within this one frame.
            Engine.Step(1);

            var cue = ExecutorFtuxNonBlockingCueBehavior.Current;
            Assert.True(cue.Body.activeSelf);
            Assert.Equal(Texts.Ftux_Executor_Level1_C_TeachToWalkUpBySwipe, cue.MessageText.text);
            Assert.True(cue.AnimationCue.SwipeHand.activeSelf);
        }

        /// <summary>
        /// The names of the items run so far, sorted.
        /// </summary>
        private static string[] Executed()
        {
            // An ordinal sort makes the comparisons independent of the provider's storage order
            // and of culture. For example, "BuildingMazeChoosed" sorts before "Initialization".
            return MainStoryProvider.Instance.ExecutedStoryItems.OrderBy(name => name, System.StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// The level manager's part of a passed level (as LevelCompleteManager does), then the
        /// summary's way back to the level map.
        /// </summary>
        private static void PassLevel1AndReturnToMap()
        {
            var game = GameManager.Instance;
            game.Level.Start("World_1_Level_1");
            game.Level.EndWithSuccess("World_1_Level_1", 3, 100);
            // Loading the level board is what lets Level2Unlocked run. The single step lets the
            // load finish before the callers assert.
            game.Navigation.LoadLevelBoard();
            Engine.Step(1);
        }

        /// <summary>
        /// The level map's play button, then what the executor scene's BoardExecutorBehavior.Start
        /// does: load the level. The frame after, the level story has run its first item.
        /// </summary>
        private static void PlayLevel1()
        {
            // The builder is registered before the level is played, so the narrator and cue exist
            // as the scene loads. The story needs them on its first item.
            Scenes.WhenLoaded("PassageBoardExecutorScene", BuildExecutorSceneFtux);
            LevelLoader.Instance.PlayOfflineLevel(null, "World_1_Level_1");
            Engine.Step(1);
            // The scene switch must complete within the single step above.
            Assert.Equal("PassageBoardExecutorScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

            // LoadLevel is called by the test because nothing else here plays
            // BoardExecutorBehavior.Start. The step that follows lets the level story run its
            // first item.
            LevelLoader.Instance.LoadLevel();
            Engine.Step(1);
        }

        /// <summary>
        /// The executor scene's narrator and cue panel, as the scene holds them (hidden until used).
        /// </summary>
        private static void BuildExecutorSceneFtux()
        {
            new GameObject("Main Camera").AddComponent<Camera>();

            var narrator = new GameObject("Narrator").AddComponent<NarratorBehavior>();
            // The fields are wired as the behaviours read them. The tests later check Body and
            // SwipeHand through activeSelf, so these references must be the same objects the
            // behaviours show.
            narrator.Body = Scenes.Child(narrator.gameObject, "Body", false);
            narrator.Character = Scenes.Child<NarratorCharacterBehavior>(narrator.Body, "Character");
            narrator.Character.Sorcerer = Scenes.Child(narrator.Character.gameObject, "Sorcerer", false);
            narrator.Character.Princess = Scenes.Child(narrator.Character.gameObject, "Princess", false);
            narrator.Character.PrincessNeutralMiddle = Scenes.Child(narrator.Character.Princess, "NeutralMiddle", false);
            narrator.Character.PrincessHappyMiddle = Scenes.Child(narrator.Character.Princess, "HappyMiddle", false);
            narrator.Character.PrincessSadMiddle = Scenes.Child(narrator.Character.Princess, "SadMiddle", false);
            narrator.Text = Scenes.Child<Text>(narrator.Body, "Text");
            narrator.ContentPlaceholder = Scenes.Child<RectTransform>(narrator.Body, "Content");
            narrator.Animator = narrator.gameObject.AddComponent<Animator>();

            var cue = new GameObject("NonBlockingCue").AddComponent<ExecutorFtuxNonBlockingCueBehavior>();
            cue.Body = Scenes.Child(cue.gameObject, "Body", false);
            cue.MessagePanel = Scenes.Child(cue.Body, "MessagePanel");
            cue.MessageText = Scenes.Child<Text>(cue.MessagePanel, "MessageText");
            cue.RestartButtonIcon = Scenes.Child(cue.MessagePanel, "RestartButtonIcon", false);
            // The animation cue holds the swipe and pinch hands. The swipe-up test expects
            // SwipeHand to be active together with the cue body.
            cue.AnimationCue = Scenes.Child(cue.Body, "AnimationCue", false).AddComponent<FtuxAnimationCueBehavior>();
            cue.AnimationCue.Animator = cue.AnimationCue.gameObject.AddComponent<Animator>();
            cue.AnimationCue.SwipeHand = Scenes.Child(cue.AnimationCue.gameObject, "SwipeHand", false);
            cue.AnimationCue.PinchHands = Scenes.Child(cue.AnimationCue.gameObject, "PinchHands", false);
            cue.Pointer = Scenes.Child<FtuxPointerBehavior>(cue.Body, "Pointer");
            cue.Pointer.Pointer = Scenes.Child(cue.Pointer.gameObject, "Hand", false);
            cue.Pointer.Pointer.AddComponent<Canvas>();
        }
    }
}
