using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Passage.Assets.Scripts.Castle;
using Passage.Assets.Scripts.Castle.PlayerCustomization;
using Passage.Assets.Scripts.Castle.UI;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.CustomizationSprites;
using Passage.Assets.Scripts.PlayerCustomization;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Shop;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;

namespace Passage.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each fact, so every test gets its own new device, its own
    /// zero balance and its own castle scene.
    /// </summary>
    public class WardrobeTests : IDisposable
    {
        private readonly CastleScene _scene;
        private readonly GameManager _game;

        public WardrobeTests()
        {
            Player.StartGame();
            _game = GameManager.Instance;
            // The scene is built after the boot, because Boot resets the engine and would drop any
            // objects made earlier.
            _scene = new CastleScene();
        }

        public void Dispose()
        {
            _scene.Dispose();
        }

        [Fact]
        public void WardrobeListsTheCatalogueWithPricesAndOwnership()
        {
            var wardrobe = Open();

            // Each tab is opened in turn and its listed items are gathered. The sorted
            // "Type/Name/Price" strings must equal the catalogue's, so every item must be listed
            // exactly once; a duplicate or a missing item fails the comparison.
            var listed = new List<PlayerCustomizationShopInventoryItem>();
            foreach (PlayerCustomizationShopInventoryGroupType group in Enum.GetValues(typeof(PlayerCustomizationShopInventoryGroupType)))
            {
                wardrobe.ChangeGroupSelected(group);
                // Elements are searched after each tab change on the assumption that only the
                // current tab's elements exist. Leftover elements would count items twice.
                foreach (var element in Object.FindObjectsOfType<WardrobeElementBehavior>())
                {
                    for (int i = 0; i < element.ShopInventoryItemSet.Length; i++) listed.Add(element.ShopInventoryItemSet[i]);
                }
            }

            var catalogue = _game.PlayerCustomizationShop.PlayerCustomizationShopItems.Items;
            Assert.Equal(catalogue.Select(item => item.ItemId.Type + "/" + item.ItemId.Name + "/" + item.Price).OrderBy(id => id),
                listed.Select(item => item.ItemId.Type + "/" + item.ItemId.Name + "/" + item.Price).OrderBy(id => id));
            Assert.True(listed.Single(item => item.ItemId.Name == "Chocolate").Owned);
            Assert.False(listed.Single(item => item.ItemId.Name == "Merino").Owned);
        }

        [Fact]
        public void BuyingAnItemTakesItsPriceAndMarksItOwned()
        {
            _game.Store.GiveCoins(200, ResourceItemType.Shop, "test");
            var wardrobe = Open();

            var merino = Pick(wardrobe, PlayerCustomizationShopInventoryGroupType.Hair, "Merino");
            // Worked case: the test gives 200 coins, Merino costs 150, and the purchase must leave
            // 200 − 150 = 50.
            Assert.Equal(150, merino.ShopInventoryItemSet[0].Price);
            wardrobe.Change();

            Assert.Equal(50, _game.Store.GetCoinsBalance());
            Assert.True(merino.ShopInventoryItemSet[0].Owned);
            Assert.Contains(_game.PlayerCustomizationShop.PlayerCustomizationState.PurchasedItems,
                item => item.ItemId.Type == PlayerCustomizationElementType.Hair && item.ItemId.Name == "Merino");
        }

        [Fact]
        public void BuyingWithoutTheMoneyIsRefused()
        {
            var wardrobe = Open();

            Pick(wardrobe, PlayerCustomizationShopInventoryGroupType.Hair, "Merino");
            wardrobe.Change();

            // With no coins the purchase is refused. The balance stays 0, Merino is not recorded,
            // and the hair in the outfit stays Chocolate.
            Assert.Equal(0, _game.Store.GetCoinsBalance());
            Assert.DoesNotContain(_game.PlayerCustomizationShop.PlayerCustomizationState.PurchasedItems, item => item.ItemId.Name == "Merino");
            Assert.Contains(_game.Player.GetPlayerData().PlayerSummary.Customization,
                item => item.Type == PlayerCustomizationElementType.Hair && item.Name == "Chocolate");
            // A refusal must open either the info panel or the single-item shop panel.
            Assert.True(Object.FindObjectOfType<UiInfoContentBehavior>() != null || Object.FindObjectOfType<UiSingleShopContentBehavior>() != null);
        }

        [Fact]
        public void WearingAnOwnedItemChangesTheOutfitTheSummarySends()
        {
            _game.PlayerCustomizationShop.GiveShopItem(PlayerCustomizationElementType.Cap, "HeadbandRed");
            var wardrobe = Open();

            Pick(wardrobe, PlayerCustomizationShopInventoryGroupType.Cap, "HeadbandRed");
            wardrobe.Change();

            // The cap was given rather than bought, so wearing it must not touch the 0 balance.
            Assert.Equal(0, _game.Store.GetCoinsBalance());
            Assert.Contains(_game.Player.GetPlayerData().PlayerSummary.Customization,
                item => item.Type == PlayerCustomizationElementType.Cap && item.Name == "HeadbandRed");

            // A passed level reports the outfit with the level's result; the server keeps it in the
            // summary that other players see.
            LevelPlayTests.Play("World_1_Level_5", LevelPlayTests.Layout(LevelPlayTests.Cell(0, 0), LevelPlayTests.Cell(0, 0), LevelPlayTests.Cell(1, 0)));
            LevelPlayTests.CollectCoinsAndPass(0);
            var summary = JsonNode.Parse(BrainCloud.BrainCloudServer.Instance.GetProfileJson(_game.Server.Data.ProfileId))["summary"];
            Assert.Contains("{\"type\":\"Cap\",\"name\":\"HeadbandRed\"}", summary["customization"].ToJsonString());
        }

        [Fact]
        public void WearingAnotherCapLeavesTheCatalogueAsItWas()
        {
            _game.PlayerCustomizationShop.GiveShopItem(PlayerCustomizationElementType.Cap, "HeadbandRed");
            _game.PlayerCustomizationShop.GiveShopItem(PlayerCustomizationElementType.Cap, "HeadbandBlue");
            var wardrobe = Open();

            Pick(wardrobe, PlayerCustomizationShopInventoryGroupType.Cap, "HeadbandRed");
            wardrobe.Change();
            Pick(wardrobe, PlayerCustomizationShopInventoryGroupType.Cap, "HeadbandBlue");
            wardrobe.Change();

            var caps = _game.PlayerCustomizationShop.PlayerCustomizationShopItems.Items
                .Where(item => item.ItemId.Type == PlayerCustomizationElementType.Cap).Select(item => item.ItemId.Name);
            // Wearing one cap and then another must leave the cap catalogue with the same four
            // names.
            Assert.Equal(new[] { "HeadbandBlue", "HeadbandRed", "YodaCapBrown", "YodaCapLightGreen" }, caps.OrderBy(name => name));
        }

        private UiPlayerWardrobeContentBehavior Open()
        {
            _scene.Ui.ShowPlayerWardrobeUi();
            // One frame lets the wardrobe content be created before it is fetched.
            UnityEngine.Engine.Step();
            return CastleScene.Content<UiPlayerWardrobeContentBehavior>();
        }

        /// <summary>Opens the group's tab and taps the element of the named item.</summary>
        private static WardrobeElementBehavior Pick(UiPlayerWardrobeContentBehavior wardrobe, PlayerCustomizationShopInventoryGroupType group, string name)
        {
            wardrobe.ChangeGroupSelected(group);
            var element = Object.FindObjectsOfType<WardrobeElementBehavior>()
                .Single(e => e.ShopInventoryItemSet.Length == 1 && e.ShopInventoryItemSet[0].ItemId.Name == name);
            element.UE_OnButtonPressed();
            return element;
        }

        [Fact]
        public void WearingABoughtCapShowsItOnThePlayerOnTheThrone()
        {
            // The castle's throne with its player figure, as the castle scene holds it.
            var prefab = UnityEngine.Engine.CreatePrefab("Throne");
            var throne = prefab.AddComponent<ThroneBehavior>();
            throne.AttackScoreText = Scenes.Child<UnityEngine.UI.Text>(prefab, "AttackScore");
            throne.DefenseScoreText = Scenes.Child<UnityEngine.UI.Text>(prefab, "DefenseScore");
            throne.ThronePlayer = Scenes.Child<PlayerBoardObjectCustomLookBehavior>(prefab, "Player");
            var hair = Scenes.Child<UnityEngine.SpriteRenderer>(throne.ThronePlayer.gameObject, "Hair");
            // The same hair renderer serves both the colorized parts and ModelDown. The colour
            // check on HairBase[0] therefore sees the renderer the look updates.
            throne.ThronePlayer.ModelColorizedParts = new PlayerModelColorizedParts { HairBase = new[] { hair } };
            throne.ThronePlayer.ModelUp = new PlayerModelUp();
            throne.ThronePlayer.ModelHorizontal = new PlayerModelHorizontal();
            throne.ThronePlayer.ModelDown = new PlayerModelDown { HairBase = hair, Cap = Scenes.Child<UnityEngine.SpriteRenderer>(throne.ThronePlayer.gameObject, "Cap") };
            // The checks use the look of the copy that Build returns, not the prefab's look.
            var look = _scene.Build(throne).ThronePlayer;
            _game.Store.GiveCoins(400, ResourceItemType.Shop, "test");
            var wardrobe = Open();
            // The cap sprite starts empty, so the later non-null check shows that wearing the cap
            // set it.
            Assert.Null(look.ModelDown.Cap.sprite);

            Pick(wardrobe, PlayerCustomizationShopInventoryGroupType.Cap, "HeadbandRed");
            wardrobe.Change();

            Assert.NotNull(look.ModelDown.Cap.sprite);
            Assert.Same(PlayerCustomizationSpritesDataProvider.Get(PlayerCustomizationElementType.Cap, "HeadbandRed", 3), look.ModelDown.Cap.sprite);
            Assert.NotEqual(UnityEngine.Color.white, look.ModelColorizedParts.HairBase[0].color);
        }
    }
}
