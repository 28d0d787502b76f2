/*
 * Tests of the castle scene's princess chambers, castle property upgrades and castle renaming,
 * driven through the same button handlers a player's taps reach. Each test starts a new game, then
 * builds a CastleScene whose UiManager carries the popup prefabs these flows open. Engine.Step
 * advances frames so timers and popups run. Results are read back from GameManager's stores and
 * from the popups found in the scene. The Holdings and AssertOneReward helpers compare four
 * balances before and after a wake-up, to check that exactly one reward arrived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrainCloud;
using GameAnalyticsSDK;
using Passage.Assets.Scripts.Castle;
using Passage.Assets.Scripts.Castle.UI;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.EditorMenu;
using Passage.Assets.Scripts.UI.Question;
using Passage.Assets.Scripts.UI.Shop;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;

namespace Passage.Tests
{
    /// <summary>
    /// Objects of the castle scene and of the popups' prefabs, built as those files would hold
    /// them (Prefabs.Make). Dispose destroys what was built, so the scripts leave the static event
    /// hubs as they would when the scene unloads.
    /// </summary>
    internal sealed class CastleScene : IDisposable
    {
        /// <summary>
        /// Root GameObjects of everything Build instantiated, and only those; Dispose destroys
        /// them, while the prefabs themselves are not recorded.
        /// </summary>
        private readonly List<GameObject> _built = new List<GameObject>();

        /// <summary>
        /// The UiManager is the one object every scene gets; other screens are added by each test
        /// through Build.
        /// </summary>
        public CastleScene()
        {
            // UiManagerField is asked, field by field, for the values the UiManager prefab holds.
            Ui = Build(Prefabs.Make<UiManager>("UiManager", UiManagerField));
        }

        public UiManager Ui { get; private set; }

        /// <summary>
        /// Instantiates a copy of the prefab and records its GameObject, so the copy is destroyed
        /// when the scene is disposed.
        /// </summary>
        public T Build<T>(T prefab) where T : Component
        {
            T built = Object.Instantiate(prefab);
            _built.Add(built.gameObject);
            return built;
        }

        /// <summary>The open popup content of this type.</summary>
        public static T Content<T>() where T : Component
        {
            // Tests treat a null result as the popup not being open.
            return Object.FindObjectOfType<T>();
        }

        /// <summary>Clicks the first button of the popup content.</summary>
        public static void Click(Component content)
        {
            // Finds the first UiButtonBehavior on the content or its children and invokes its
            // onClick directly, with no pointer input involved.
            content.GetComponentInChildren<UiButtonBehavior>().Button.onClick.Invoke();
        }

        /// <summary>
        /// Runs after each test, so the next test's scene starts without this one's objects.
        /// </summary>
        public void Dispose()
        {
            foreach (GameObject go in _built)
            {
                // Unity's overloaded equality makes objects the scripts have already destroyed
                // compare equal to null, so they are skipped.
                if (go != null) Object.Destroy(go);
            }
            // One more frame, so the destroys requested above take effect before the next test
            // builds its scene.
            Engine.Step();
        }

        /// <summary>
        /// Maps each UiManager prefab field, by name, to a newly made content prefab; each call
        /// builds a new one. An unlisted GameObject field named "...Prefab" gets Missing.Value, and
        /// any other field gets null.
        /// </summary>
        private static object UiManagerField(FieldInfo field)
        {
            switch (field.Name)
            {
                case "UiPopupPrefab": return Prefabs.Make<UiPopupBehavior>("Popup").gameObject;
                case "UiQuestionContentPrefab": return Prefabs.Make<UiQuestionContentBehavior>("Question").gameObject;
                case "UiInfoContentPrefab": return Prefabs.Make<UiInfoContentBehavior>("Info").gameObject;
                case "UiSingleShopContentPrefab": return Prefabs.Make<UiSingleShopContentBehavior>("SingleShop").gameObject;
                case "UiPrincessesChamberContentPrefab": return Prefabs.Make<UiPrincessesChamberContentBehavior>("PrincessesChamber").gameObject;
                case "UiPrincessWakeUpRewardContentPrefab": return Prefabs.Make<UiPrincessWakeUpRewardContentBehavior>("PrincessWakeUpReward").gameObject;
                case "UiCastleNameContentPrefab": return Prefabs.Make<UiCastleNameContentBehaviour>("CastleName").gameObject;
                case "UiUpgradeCastleContentPrefab": return Prefabs.Make<UiUpgradeCastleContentBehaviour>("UpgradeCastle").gameObject;
                // The wardrobe content is the only prefab here that needs fields of its own,
                // supplied by WardrobeField.
                case "UiPlayerWardrobeContentPrefab": return Prefabs.Make<UiPlayerWardrobeContentBehavior>("PlayerWardrobe", WardrobeField).gameObject;
            }
            // Prefabs of screens these jobs do not open stay unset.
            return field.FieldType == typeof(GameObject) && field.Name.EndsWith("Prefab") ? (object)Missing.Value : null;
        }

        /// <summary>
        /// Only the wardrobe's PlayerPrefab field gets a value; every other field is null.
        /// </summary>
        private static object WardrobeField(FieldInfo field)
        {
            return field.Name == "PlayerPrefab" ? Scenes.PlayerPrefab() : null;
        }
    }

    /// <summary>
    /// xunit creates a new instance for each test and disposes it afterwards, so every test runs
    /// with a newly started game and a newly built scene.
    /// </summary>
    public class CastleTests : IDisposable
    {
        private readonly CastleScene _scene;
        private readonly GameManager _game;

        /// <summary>
        /// The game is started before GameManager.Instance is read and before the scene's scripts
        /// are built, so all three belong to this test's game.
        /// </summary>
        public CastleTests()
        {
            Player.StartGame();
            _game = GameManager.Instance;
            _scene = new CastleScene();
        }

        public void Dispose()
        {
            _scene.Dispose();
        }

        /// <summary>
        /// A princess won as a level reward sleeps with no wake-up time until WakeUp is tapped. The
        /// test then runs frames of one second and checks she is still asleep 10 seconds before her
        /// time and awake after it, with exactly one reward and no gems spent.
        /// </summary>
        [Fact]
        public void PrincessWonInALevelSleepsThenWakesAndHerRewardIsGivenOnce()
        {
            _game.LevelPassReward.CollectReward(_game.LevelPassReward.GetPrincessReward(1), 1);
            Assert.Null(_game.Princess.GetSleepingPrincesses().Single().WakeUpTime);

            var chamber = OpenChambers();
            SelectSleepingPrincess();
            chamber.WakeUp();
            int sleepSeconds = _game.PrincessBalance.GetPrincessWakeUpTime(1);
            DateTime wakeUpTime = _game.Princess.GetSleepingPrincesses().Single().WakeUpTime.Value;
            // The remaining sleep must lie within 10 seconds below the balance's wake-up time. For
            // example, with 3600 s it must be between 3590 and 3600 s.
            Assert.InRange((wakeUpTime - _game.Time.GetServerTime()).TotalSeconds, sleepSeconds - 10, sleepSeconds);
            int[] before = Holdings();

            // The chamber's timer runs on frame time: frames of a second each.
            float frameTime = Engine.FrameDeltaTime;
            // With one-second frames, Step(n) covers n seconds of the chamber's timer.
            Engine.FrameDeltaTime = 1f;
            try
            {
                // With a 3600 s sleep, 3590 frames still leave her asleep, and the 3600 frames
                // that follow end her sleep.
                Engine.Step(sleepSeconds - 10);
                Assert.Single(_game.Princess.GetSleepingPrincesses());
                Engine.Step(sleepSeconds);
            }
            finally
            {
                // Restored in finally, so a failed assertion does not leave later tests running
                // with one-second frames.
                Engine.FrameDeltaTime = frameTime;
            }

            Assert.Empty(_game.Princess.GetSleepingPrincesses());
            AssertOneReward(before, 0);
        }

        /// <summary>
        /// Speeding up a sleep pays gems worked out from the remaining time. The princess wakes at
        /// once, and the reward is counted with those gems added back.
        /// </summary>
        [Fact]
        public void PaidWakeUpTakesItsGemsAndEndsTheSleepAtOnce()
        {
            _game.LevelPassReward.CollectReward(_game.LevelPassReward.GetPrincessReward(2), 1);
            var chamber = OpenChambers();
            SelectSleepingPrincess();
            chamber.WakeUp();
            DateTime wakeUpTime = _game.Princess.GetSleepingPrincesses().Single().WakeUpTime.Value;
            _game.Store.GiveGems(100, ResourceItemType.Shop, "test");
            // The cost is read just before the tap, from the same remaining time; AssertOneReward
            // adds it back to the gem change, so a gem reward can still be told apart from the
            // payment.
            int cost = _game.Config.GetGemsFromTime(wakeUpTime - _game.Time.GetServerTime());
            int[] before = Holdings();

            chamber.SpeedUp();
            Engine.Step();

            // Makes sure a real payment was checked and not a free wake-up.
            Assert.True(cost > 0);
            Assert.Empty(_game.Princess.GetSleepingPrincesses());
            AssertOneReward(before, cost);
        }

        /// <summary>
        /// No gems are given here. The tap must leave the wake-up time and all four holdings
        /// unchanged and keep the waking princess selected. Either an info popup or the single-item
        /// shop popup is accepted as the refusal.
        /// </summary>
        [Fact]
        public void PaidWakeUpWithoutEnoughGemsIsRefused()
        {
            _game.LevelPassReward.CollectReward(_game.LevelPassReward.GetPrincessReward(3), 1);
            var chamber = OpenChambers();
            SelectSleepingPrincess();
            chamber.WakeUp();
            DateTime wakeUpTime = _game.Princess.GetSleepingPrincesses().Single().WakeUpTime.Value;
            int[] before = Holdings();

            chamber.SpeedUp();
            Engine.Step();

            Assert.Equal(wakeUpTime, _game.Princess.GetSleepingPrincesses().Single().WakeUpTime);
            Assert.Equal(before, Holdings());
            Assert.NotNull(chamber.WakingUpPrincessInfo);
            Assert.True(CastleScene.Content<UiInfoContentBehavior>() != null || CastleScene.Content<UiSingleShopContentBehavior>() != null);
        }

        /// <summary>
        /// While the rank-2 princess is waking, tapping WakeUp on the rank-3 one leaves her wake-up
        /// time unset and opens a question popup instead.
        /// </summary>
        [Fact]
        public void OnlyOnePrincessWakesAtATime()
        {
            _game.LevelPassReward.CollectReward(_game.LevelPassReward.GetPrincessReward(2), 1);
            _game.LevelPassReward.CollectReward(_game.LevelPassReward.GetPrincessReward(3), 1);
            var chamber = OpenChambers();
            SelectSleepingPrincess(2);
            chamber.WakeUp();
            Engine.Step();

            SelectSleepingPrincess(3);
            chamber.WakeUp();

            Assert.Null(_game.Princess.GetSleepingPrincesses().Single(princess => princess.Rank == 3).WakeUpTime);
            Assert.NotNull(CastleScene.Content<UiQuestionContentBehavior>());
        }

        /// <summary>
        /// The purchase slot's confirmation question takes the chamber's cost from the gems. With a
        /// cost of 50, the 55 gems given leave 5. The test then checks 4 chambers and 4 ordinary
        /// slots on screen.
        /// </summary>
        [Fact]
        public void ExtraChamberCostsItsGems()
        {
            _game.Store.GiveGems(_game.Config.GetPrincessExtraChamberCost().Value + 5, ResourceItemType.Shop, "test");
            OpenChambers();

            // The first slot marked as the purchase slot; ordinary slots are not considered.
            Object.FindObjectsOfType<PrincesSlotBehavior>().First(slot => slot.IsPurchaseSlot).SlotSelected();
            CastleScene.Click(CastleScene.Content<UiQuestionContentBehavior>());
            Engine.Step();

            Assert.Equal(5, _game.Store.GetGemsBalance());
            Assert.Equal(4, _game.Princess.GetChambersCount());
            Assert.Equal(4, Object.FindObjectsOfType<PrincesSlotBehavior>().Count(slot => !slot.IsPurchaseSlot));
        }

        /// <summary>
        /// The player is raised to level 2 and given 600 coins before the upgrade of Doors from
        /// level 0 to 1 is confirmed. The coins drop by its cost at once and the castle panel is
        /// disabled while it waits. The test then checks the level is still 0 shortly before the
        /// waiting time ends and is 1 after it.
        /// </summary>
        [Fact]
        public void PropertyUpgradeTakesItsCoinsAndEndsAfterItsTime()
        {
            while (_game.Store.GetExperience().Level < 2) _game.Store.GiveExperience(50, ResourceItemType.Shop, "test");
            _game.Store.GiveCoins(600, ResourceItemType.Shop, "test");
            var properties = _scene.Build(Prefabs.Make<CastlePropertiesBehavior>("CastleProperties"));
            Engine.Step();
            // Entry 1 of the Doors upgrades holds the Cost and WaitingTime of this first upgrade;
            // Doors start at level 0.
            CastlePropertyItemUpgrade next = _game.Castle.CastlePropertyItems[CastlePropertyType.Doors][1];

            properties.Doors.GetComponentInChildren<CastlePropertyBehavior>().ButtonAction();
            CastleScene.Click(CastleScene.Content<UiUpgradeCastleContentBehaviour>());
            Assert.Equal(600 - next.Cost, _game.Store.GetCoinsBalance());
            Assert.True(properties.CastleDisabledPanel.activeSelf);

            // Step counts scale with WaitingTime. With a WaitingTime of 10, this runs 240 frames,
            // and the step after it runs another 30.
            Engine.Step(30 * (next.WaitingTime - 2));
            Assert.Equal(0, _game.Castle.CurrentCastlePropertyLevel[CastlePropertyType.Doors]);
            // The panel's timer ticks once a second on frame time, so it ends a little after.
            Engine.Step(3 * next.WaitingTime);
            Assert.Equal(1, _game.Castle.CurrentCastlePropertyLevel[CastlePropertyType.Doors]);
            // A null key means no upgrade is in progress any more.
            Assert.Null(_game.Castle.GetUpgradeCastlePropertyInfo().Key);
            Assert.True(properties.CastleProperties.activeSelf);
        }

        /// <summary>
        /// Without the experience the previous test gives, tapping the Doors button opens an info
        /// popup and not the upgrade popup, and leaves both the coins and the upgrade state
        /// unchanged.
        /// </summary>
        [Fact]
        public void UpgradeAboveThePlayersLevelIsRefused()
        {
            _game.Store.GiveCoins(600, ResourceItemType.Shop, "test");
            var properties = _scene.Build(Prefabs.Make<CastlePropertiesBehavior>("CastleProperties"));
            Engine.Step();

            properties.Doors.GetComponentInChildren<CastlePropertyBehavior>().ButtonAction();

            Assert.Null(CastleScene.Content<UiUpgradeCastleContentBehaviour>());
            Assert.NotNull(CastleScene.Content<UiInfoContentBehavior>());
            Assert.Equal(600, _game.Store.GetCoinsBalance());
            Assert.Null(_game.Castle.GetUpgradeCastlePropertyInfo().Key);
        }

        /// <summary>
        /// After a rename, the name is on the client's server data and in the profile JSON stored
        /// for that profile id.
        /// </summary>
        [Fact]
        public void CastleNameReachesTheServer()
        {
            var buttons = _scene.Build(Prefabs.Make<CastleButtonsBehavior>("CastleButtons"));

            Rename(buttons, "Elsinore");

            Assert.Equal("Elsinore", _game.Server.Data.PlayerName);
            // The JSON is matched as exact text, with no spaces around the colon.
            Assert.Contains("\"playerName\":\"Elsinore\"", BrainCloudServer.Instance.GetProfileJson(_game.Server.Data.ProfileId));
        }

        /// <summary>
        /// The first rename is accepted with no coins given. A second is refused until exactly
        /// CastleNameChangeCost coins are given, and it then spends the balance to 0.
        /// </summary>
        [Fact]
        public void RenamingCostsCoinsAndWithoutThemIsRefused()
        {
            var buttons = _scene.Build(Prefabs.Make<CastleButtonsBehavior>("CastleButtons"));
            Rename(buttons, "Elsinore");

            Rename(buttons, "Camelot");
            Assert.Equal("Elsinore", _game.Server.Data.PlayerName);

            _game.Store.GiveCoins(_game.Config.CastleNameChangeCost, ResourceItemType.Shop, "test");
            Rename(buttons, "Camelot");
            Assert.Equal("Camelot", _game.Server.Data.PlayerName);
            Assert.Equal(0, _game.Store.GetCoinsBalance());
        }

        /// <summary>
        /// Each rewarded video moves the wake-up time half an hour earlier and records one
        /// analytics show event. The test's numbers assume an hour's sleep: after one video,
        /// between 1790 and 1800 seconds are left, and the second video ends the sleep with one
        /// reward and no gems spent.
        /// </summary>
        [Fact]
        public void RewardedVideoSkipsHalfAnHourAndWhenThatEndsTheSleepGivesTheRewardOnce()
        {
            // The level map's Start asks the ad providers for ads.
            _game.Advertisement.Startup();
            _game.LevelPassReward.CollectReward(_game.LevelPassReward.GetPrincessReward(2), 1);
            var chamber = OpenChambers();
            SelectSleepingPrincess();
            chamber.WakeUp();
            Engine.Step();
            DateTime wakeUpTime = _game.Princess.GetSleepingPrincesses().Single().WakeUpTime.Value;
            Assert.True(chamber.RewardedVideoButton.gameObject.activeSelf);
            // Counted before the tap and compared after it, so events already recorded do not
            // affect the check.
            int shown = GameAnalytics.RecordedEvents.Count(e => e == "design:rewardedvideo:princess:show");

            chamber.RewardedVideoButton.onClick.Invoke();

            Assert.Equal(wakeUpTime.AddMinutes(-30), _game.Princess.GetSleepingPrincesses().Single().WakeUpTime);
            Assert.InRange(chamber.SleepWaitingTimer.ActualSeconds, 3600 - 1800 - 10, 1800);
            Assert.Equal(shown + 1, GameAnalytics.RecordedEvents.Count(e => e == "design:rewardedvideo:princess:show"));

            // Half an hour is left: the next video ends the sleep.
            int[] before = Holdings();
            // With half an hour left, this video's skip reaches the wake-up time.
            chamber.RewardedVideoButton.onClick.Invoke();
            Engine.Step();

            Assert.Empty(_game.Princess.GetSleepingPrincesses());
            AssertOneReward(before, 0);
        }

        /// <summary>Taps the castle's name, types the name and taps the button.</summary>
        private static void Rename(CastleButtonsBehavior buttons, string name)
        {
            // ChangeName opens the name popup; the text is set on its input and its OK button
            // invoked, then one frame lets the result land.
            buttons.ChangeName();
            var nameUi = CastleScene.Content<UiCastleNameContentBehaviour>();
            nameUi.castleNameInput.text = name;
            nameUi.okButton.Button.onClick.Invoke();
            Engine.Step();
        }

        /// <summary>
        /// One frame after the request lets the popup's content appear, so it can be found and
        /// returned.
        /// </summary>
        private UiPrincessesChamberContentBehavior OpenChambers()
        {
            _scene.Ui.ShowPrincessChambersPopup();
            Engine.Step();
            return CastleScene.Content<UiPrincessesChamberContentBehavior>();
        }

        /// <summary>Taps the chamber of the sleeping princess (of that rank).</summary>
        private static void SelectSleepingPrincess(int? rank = null)
        {
            // Single throws unless exactly one slot matches. A null rank matches any sleeping
            // princess, so that call needs exactly one in the chambers.
            Object.FindObjectsOfType<PrincesSlotBehavior>()
                .Single(slot => slot.SleepingPrincess != null && (rank == null || slot.SleepingPrincess.Rank == rank)).SlotSelected();
        }

        /// <summary>
        /// One reward came, besides the gems spent: coins or gems in the amount its popup shows,
        /// or one maze or wardrobe element.
        /// </summary>
        private void AssertOneReward(int[] before, int gemsSpent)
        {
            // Gems spent are added back to the gem change, so only the reward is left. Exactly one
            // holding may change. Coins or gems must appear as that number in the reward popup's
            // text, while a maze or wardrobe item must rise by exactly 1. For example, gems 20 to
            // 40 with 5 spent gives 25, and the text must contain "25".
            int[] after = Holdings();
            int[] gained = { after[0] - before[0], after[1] - before[1] + gemsSpent, after[2] - before[2], after[3] - before[3] };
            string shown = CastleScene.Content<UiPrincessWakeUpRewardContentBehavior>().RewardInfo.text;
            Assert.Single(gained.Where(g => g != 0));
            int kind = Array.FindIndex(gained, g => g != 0);
            Assert.True(kind < 2 ? shown.Contains(gained[kind].ToString()) : gained[kind] == 1, string.Join(",", gained) + " " + shown);
        }

        /// <summary>Coins, gems, free maze elements and owned wardrobe items.</summary>
        private int[] Holdings()
        {
            // The order is coins, gems, free maze items, owned wardrobe items; AssertOneReward
            // relies on it to tell currency rewards (indexes 0 and 1) from item rewards.
            return new[]
            {
                _game.Store.GetCoinsBalance(), _game.Store.GetGemsBalance(),
                _game.Inventory.InventoryItems.Count(item => _game.Inventory.CheckIsFreeObject(item.Name)),
                _game.PlayerCustomizationShop.PlayerCustomizationState.PurchasedItems.Count()
            };
        }
    }
}
