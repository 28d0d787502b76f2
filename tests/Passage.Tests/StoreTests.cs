/*
 * Tests the store's balances and exchange, the shop and welcome offer, options, rating, rewarded
 * ads, Facebook login and notifications. Each test starts a fresh game through Player.StartGame
 * and reaches the services through GameManager.Instance. Purchases and logins are steered by
 * static settings on the platform classes: SetNextPurchasePaid and SetNextLoginSucceeds. Actions
 * that close a popup run against Window, which records whether it was hidden. AddOptionsScreen
 * builds the options content while it is inactive and activates it only after its fields are set.
 */
using System;
using System.Globalization;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.LevelBoard;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.Options;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;

namespace Passage.Tests
{
    public class StoreTests
    {
        private static GameManager Game
        {
            get { return GameManager.Instance; }
        }

        [Fact]
        public void ExchangingGemsForCoinsTakesGemsAtTheConfiguredRatioAndGivesTheCoins()
        {
            Player.StartGame();
            Game.Store.GiveGems(200, ResourceItemType.Shop, "test");

            // 25 × 0.1 = 2.5 gems, rounded up to 3, so 200 − 3 leaves 197 gems.
            Game.Store.ExchangeGemsToCoins(25);

            // The server's ratio is 0.1 gem a coin, rounded up in the player's disfavour: 25 coins
            // cost 3 gems, and the popups' coin price of 3 gems is 30 coins.
            Assert.Equal(197, Game.Store.GetGemsBalance());
            Assert.Equal(25, Game.Store.GetCoinsBalance());
            Assert.Equal(30, Game.Store.GetCoinsFromGems(3));
        }

        [Fact]
        public void ExchangeWithTooFewGemsIsRefusedAndChangesNeitherBalance()
        {
            Player.StartGame();
            // Two gems are below the 3 that 25 coins cost, so the exchange throws before either
            // balance moves.
            Game.Store.GiveGems(2, ResourceItemType.Shop, "test");

            Assert.Throws<InvalidOperationException>(() => Game.Store.ExchangeGemsToCoins(25));

            Assert.Equal(2, Game.Store.GetGemsBalance());
            Assert.Equal(0, Game.Store.GetCoinsBalance());
        }

        [Fact]
        public void TheServersRatioIsReadAlikeWhereTheDecimalSeparatorIsAComma()
        {
            var culture = CultureInfo.CurrentCulture;
            // German formatting writes 0.1 as 0,1, so reading the ratio under this culture would
            // go wrong if it followed the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Player.StartGame();

                Assert.Equal(30, Game.Store.GetCoinsFromGems(3));
            }
            finally
            {
                // The culture is restored in finally, so later tests on this thread don't run in
                // German even if the assertion fails.
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>A new player starts with more lives than her castle holds; a life given keeps them.</summary>
        [Fact]
        public void GivingLivesAboveTheCapacityNeverLowersTheBalance()
        {
            Player.StartGame();
            // The balance is read before the gift. The check that it exceeds the castle's capacity
            // confirms that the gift was made above the cap.
            var lives = Game.Store.GetLivesBalance();

            Game.Store.GiveLives(1, ResourceItemType.Shop, "test");

            Assert.True(lives > Game.Attribute.GetMaxLifeCapacity());
            Assert.Equal(lives, Game.Store.GetLivesBalance());
        }

        [Fact]
        public void BoosterWithTooFewCoinsIsRefusedAndNothingIsTaken()
        {
            Player.StartGame();
            var cost = Game.LevelBooster.GetBoosterPrice(BoosterTypes.Ghost);
            // One coin short of the ghost booster's price.
            Game.Store.GiveCoins(cost - 1, ResourceItemType.Shop, "test");
            var ghosts = Game.LevelBooster.GetGhostCount();

            // The Window stands as the popup the action runs from; the third argument is left
            // null.
            new BuyBoosterAction(cost, BoosterTypes.Ghost, null).Execute(new Window());

            Assert.Equal(cost - 1, Game.Store.GetCoinsBalance());
            Assert.Equal(ghosts, Game.LevelBooster.GetGhostCount());
        }

        /// <summary>
        /// The pack offered to a player short of currency: the smallest that covers the amount,
        /// else the largest; the welcome offer's promotion is not a shop pack.
        /// </summary>
        [Fact]
        public void ShopOffersTheSmallestPackCoveringTheShortfallElseTheLargest()
        {
            Player.StartGame();

            // 51 gems are first covered by the 150-gem pack. 5000 exceeds every gem pack, so the
            // largest, 700, is offered. One coin is covered by the 1000-coin pack.
            Assert.Equal(150, Game.Shop.GetClosestShopItem(StoreCurrencyIds.Gem, 51).CurrencyAmount);
            Assert.Equal(700, Game.Shop.GetClosestShopItem(StoreCurrencyIds.Gem, 5000).CurrencyAmount);
            Assert.Equal(1000, Game.Shop.GetClosestShopItem(StoreCurrencyIds.Coin, 1).CurrencyAmount);
            Assert.DoesNotContain(Game.Shop.GetShopItems(), item => item.ProductId == Game.WelcomeOffer.Get().ProductId);
        }

        [Fact]
        public void UnpaidShopPurchaseCreditsNothingAndReportsTheFailure()
        {
            Player.StartGame();
            var pack = Game.Shop.GetClosestShopItem(StoreCurrencyIds.Gem, 50);
            ShopItemData failed = null;
            // The failure event hands back the very pack that was bought, checked by reference.
            Game.Shop.OnBoughtFailure += (sender, e) => failed = e.Data;

            Game.Shop.Buy(pack);

            Assert.Same(pack, failed);
            Assert.Equal(0, Game.Store.GetGemsBalance());
        }

        /// <summary>
        /// The receipt-key classes hold no key, so local validation refuses every receipt: a paid
        /// purchase is reported failed before the server is asked, and nothing is credited.
        /// </summary>
        [Fact]
        public void PaidPurchaseIsRefusedAtReceiptValidationAndCreditsNothing()
        {
            Player.StartGame();
            var pack = Game.Shop.GetClosestShopItem(StoreCurrencyIds.Gem, 50);
            ShopItemData failed = null;
            Game.Shop.OnBoughtFailure += (sender, e) => failed = e.Data;
            // Only the next purchase of this product is answered as paid.
            StandardPurchasingModule.SetNextPurchasePaid(pack.ProductId);

            Game.Shop.Buy(pack);

            Assert.Same(pack, failed);
            Assert.Equal(0, Game.Store.GetGemsBalance());
        }

        [Fact]
        public void UnpaidWelcomeOfferCreditsNothingAndStaysOnOffer()
        {
            Player.StartGame();
            var failed = false;
            Game.WelcomeOffer.OnBoughtFailure += (sender, e) => failed = true;

            Game.WelcomeOffer.Buy();

            Assert.True(failed);
            Assert.Equal(0, Game.Store.GetCoinsBalance());
            Assert.Equal(0, Game.Store.GetGemsBalance());
            // After a failed purchase the offer stays enabled, so it can still be bought.
            Assert.True(Game.WelcomeOffer.IsEnabled());
        }

        [Fact]
        public void WelcomeOfferIsOfferedOnceADayForItsHours()
        {
            Player.StartGame();
            Assert.True(Game.WelcomeOffer.CanShow());

            // Marking the offer shown stops it being shown again, but the offer itself stays on.
            Game.WelcomeOffer.SetShowed();

            Assert.False(Game.WelcomeOffer.CanShow());
            Assert.True(Game.WelcomeOffer.IsEnabled());
            // 48 hours is 172800 seconds, and the range allows up to a minute to pass between the
            // two calls.
            Assert.InRange(Game.WelcomeOffer.GetSecondsToEnd().Value, 48 * 3600 - 60, 48 * 3600);
        }

        [Fact]
        public void ReviewActionAfterLevelTenRecordsTheRatingAndOpensTheStorePage()
        {
            Player.StartGame();
            new GameObject("UiManager").AddComponent<UiManager>();
            // Reaching level 10 is what lets the rating question be shown.
            Game.RatingApp.CheckAndSetIsAppRatingCanShow(10);
            Assert.True(Game.RatingApp.CanShowAppRatingQuestion());
            var prompt = new Window();

            new ReviewAction().Execute(prompt);

            Assert.True(prompt.Hidden);
            Assert.Equal(Game.Config.GooglePlayAppUrl, Application.OpenedUrls.Last());
            // After the review action the question is not offered again.
            Assert.False(Game.RatingApp.CanShowAppRatingQuestion());
        }

        [Fact]
        public void RewardedVideoWatchedToTheEndDoublesTheDailyRewardAndClosesItsPopup()
        {
            Player.StartGame();
            new GameObject("UiManager").AddComponent<UiManager>();
            // The level map's Start asks the ad providers for ads.
            Game.Advertisement.Startup();
            var popup = new Window();

            // A reward of 100 coins: the player starts with none, so watching the video to the end
            // leaves 200 coins.
            new DoubleDailyRewardUiAction(new DailyReward(0, 1, 100)).Execute(popup);

            Assert.Equal(200, Game.Store.GetCoinsBalance());
            Assert.True(popup.Hidden);
        }

        [Fact]
        public void TurningMusicOffMutesTheMusicMixersOnlyAndIsKeptInTheOptions()
        {
            Player.StartGame();
            var sound = Scenes.SoundController();
            // One engine step lets the sound controller's Start run and apply the saved options
            // before the options screen changes them.
            Engine.Step();
            var options = AddOptionsScreen();

            options.IsMusic = false;

            // −80 dB is the floor of Unity's mixer volume. Each music group is muted, but the
            // gameplay sound mixer stays at 0 dB.
            Assert.Equal(-80f, Volume(sound.musicGameplayMixer, "Volume"));
            Assert.Equal(-80f, Volume(sound.musicCastleMixer, "Volume"));
            // The level map's mixer, shared by its music and sound slots, is read through its own
            // music parameter name.
            Assert.Equal(-80f, Volume(sound.musicLevelMapMixer, "VolumeOfMusic"));
            Assert.Equal(0f, Volume(sound.soundGameplayMixer, "Volume"));
            // Kept in storage: options read afresh from it (as at the next start) say music off.
            Assert.False(new OptionsManager(Game.Storage, Game.Version, EventRaiser.Instance).IsMusic);
        }

        /// <summary>
        /// The Facebook stand-in answers a login cancelled unless a test lets it succeed: a cancelled
        /// login grants no reward.
        /// </summary>
        [Fact]
        public void CancelledFacebookLoginGrantsNoCoinsAndLeavesFacebookOff()
        {
            Player.StartGame();
            var leaderboard = new GameObject("Leaderboard").AddComponent<LeaderboardUiBehaviour>();

            leaderboard.LoginToFacebook();

            Assert.False(Game.Fb.IsLoggedIn);
            Assert.False(Game.Options.IsConnectedWithFacebook);
            Assert.Equal(0, Game.Store.GetCoinsBalance());
        }

        /// <summary>
        /// The level leaderboard's login button: a successful login grants the reward once and
        /// attaches the Facebook identity on the server; a second login grants nothing more.
        /// </summary>
        [Fact]
        public void FacebookAttachGrantsItsCoinsOnceAndAttachesTheIdentityOnTheServer()
        {
            Player.StartGame();
            var leaderboard = new GameObject("Leaderboard").AddComponent<LeaderboardUiBehaviour>();
            // Two successful logins are queued, one for each call below.
            Facebook.Unity.FB.SetNextLoginSucceeds("1001", "Ann", "ann@example.com");
            Facebook.Unity.FB.SetNextLoginSucceeds("1001", "Ann", "ann@example.com");

            leaderboard.LoginToFacebook();
            leaderboard.LoginToFacebook();

            Assert.True(Game.Fb.IsLoggedIn);
            Assert.True(Game.Options.IsConnectedWithFacebook);
            // 300 coins after two logins from an empty balance: the first login granted the reward
            // and the second granted nothing.
            Assert.Equal(300, Game.Store.GetCoinsBalance());
            var profile = BrainCloud.BrainCloudServer.Instance.GetProfileJson(Game.Server.Data.ProfileId);
            // The server profile holds the Facebook identity and the display name.
            Assert.Contains("\"Facebook\":\"1001\"", profile);
            Assert.Contains("\"facebookName\":\"Ann\"", profile);
        }

        [Fact]
        public void TurningFacebookOffInTheOptionsLogsOut()
        {
            Player.StartGame();
            var options = AddOptionsScreen();
            // A queued success lets switching Facebook on log in, so switching it off has a login
            // to end.
            Facebook.Unity.FB.SetNextLoginSucceeds("1001", "Ann", "ann@example.com");
            options.IsConnectedWithFacebook = true;

            options.IsConnectedWithFacebook = false;

            Assert.False(Game.Fb.IsLoggedIn);
            Assert.Null(Game.Fb.UserId);
            Assert.False(Game.Options.IsConnectedWithFacebook);
        }

        [Fact]
        public void StartSchedulesTheRetentionRemindersAndSchedulingAgainReplacesThem()
        {
            // Notifications scheduled earlier in the process can remain. Only ids above the
            // highest one seen before this test count, and DefaultIfEmpty keeps Max from throwing
            // on an empty list.
            var lastId = NotificationManager.Scheduled.Select(n => n.Id).DefaultIfEmpty(0).Max();
            Player.StartGame();
            var atStart = NotificationManager.Scheduled.Where(n => n.Id > lastId).ToList();

            Game.Notification.ScheduleRetentionNotifications();

            var pending = NotificationManager.Scheduled.Where(n => n.Id > lastId).ToList();
            // Both sets of delays, rounded to whole days, are 1, 2, 3, 7 and 14.
            Assert.Equal(new[] { 1.0, 2, 3, 7, 14 }, atStart.Select(n => Math.Round(n.Delay.TotalDays)));
            Assert.Equal(new[] { 1.0, 2, 3, 7, 14 }, pending.Select(n => Math.Round(n.Delay.TotalDays)));
            // The pending list takes every id above the mark, so sharing nothing with the start's
            // set means that scheduling again removed those five and added five new ones.
            Assert.Empty(pending.Intersect(atStart));
            Assert.Equal(5, pending.Select(n => n.Message).Distinct().Count());
        }

        private static UiOptionsContentBehaviour AddOptionsScreen()
        {
            // The object starts inactive, so the content's Awake and OnEnable wait until
            // SetActive(true) and then see every field set.
            var screenObject = new GameObject("Options");
            screenObject.SetActive(false);
            var options = screenObject.AddComponent<UiOptionsContentBehaviour>();
            options.facebookSwitch = new GameObject("FacebookSwitch");
            options.gameServiceSwitch = new GameObject("GameServiceSwitch");
            options.gameServiceLabel = new GameObject("GameServiceLabel").AddComponent<Text>();
            options.languageText = new GameObject("LanguageText").AddComponent<Text>();
            options.optionsPanel = new GameObject("OptionsPanel");
            options.aboutPanel = new GameObject("AboutPanel");
            options.aboutContent = new GameObject("AboutContent").AddComponent<RectTransform>();
            screenObject.SetActive(true);
            return options;
        }

        private static float Volume(AudioMixerGroup group, string parameter)
        {
            // GetFloat returns false for a parameter the mixer does not expose, which fails the
            // test before any value is compared.
            Assert.True(group.audioMixer.GetFloat(parameter, out float value));
            return value;
        }

        /// <summary>
        /// A popup window as the UI manager sees it.
        /// </summary>
        private class Window : IUiObject
        {
            public bool Hidden { get; private set; }

            public IUiObject Parent { get { return null; } }

            public bool IsVisible { get { return !Hidden; } }

            public UiObjectType ObjectType { get { return UiObjectType.Modal; } }

            public void Show(IUiObject parent) { Hidden = false; }

            public void ShowImmediate(IUiObject parent) { Hidden = false; }

            public void Hide() { Hidden = true; }

            public void HideImmediate() { Hidden = true; }
        }
    }
}
