/*
 * Draws a random reward for waking a princess of a given rank, credits it to the player at once,
 * and shows it in a popup. ShowWakeUpReward is the public entry point: it plays a sound, calls
 * GetPrincessWakeUpReward, raises a wardrobe event for clothing rewards and opens the popup.
 * GetPrincessWakeUpReward builds one candidate pool per reward type from the balance data, the
 * inventory and the customization shop, and GetRandomReward picks a type and then an item from
 * that type's pool. A main-story flag can override both the drawn item (a red headband) and the
 * popup's parent and callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts.Castle.UI;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.PlayerCustomization;
using Passage.Assets.Scripts.Mathematics;
using Passage.Assets.Scripts.PlayerCustomization;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.GameManagment
{
    public class PrincessWakeUpRewardManager : IPrincessWakeUpRewardManager
    {
        private readonly IPrincessBalanceManager _princessBalanceManager;
        private readonly IInventoryManager _inventoryManager;
        private readonly IPlayerCustomizationShopManager _playerCustomizationShopManager;
        private readonly IStoreManager _storeManager;
        /// <summary>
        /// Its PremiumMode flag removes hard coins from the reward types that can be drawn.
        /// </summary>
        private readonly IVersionManager _versionManager;

        public PrincessWakeUpRewardManager(IPrincessBalanceManager princessBalanceManager, IInventoryManager inventoryManager,
            IPlayerCustomizationShopManager playerCustomizationShopManager, IStoreManager storeManager, IVersionManager versionManager)
        {
            _princessBalanceManager = princessBalanceManager;
            _inventoryManager = inventoryManager;
            _playerCustomizationShopManager = playerCustomizationShopManager;
            _storeManager = storeManager;
            _versionManager = versionManager;
        }

        /// <summary>
        /// Read from the singleton on every access, unlike the other dependencies, which come
        /// through the constructor.
        /// </summary>
        private UiManager Ui { get { return UiManager.Instance; } }

        /// <summary>
        /// Builds the candidate pools, picks one reward, grants it through the matching manager,
        /// and returns it wrapped in a reward object for display. Granting happens here, so every
        /// call changes the player's balance or items.
        /// </summary>
        private IPrincessWakeUpReward GetPrincessWakeUpReward(int princessRank)
        {
            // Maps each reward type to an array of candidates; entries may repeat, so an item's
            // count in the array acts as its weight.
            Dictionary<PrincessWakeUpRewardType, Array> possibleRewards = new Dictionary<PrincessWakeUpRewardType, Array>();
            PrincessLootData princessLootData = _princessBalanceManager.GetPrincessLootData(princessRank);
            // Only unlocked, visible inventory objects whose loot category is "Princess" followed
            // by the rank qualify, e.g. rank 3 matches "Princess3".
            InventoryBoardObject[] possiblePrincessMazeElements = _inventoryManager
                .InventoryItems
                .Where(x => !x.Locked && x.Visible && x.PrincessLootCategory == "Princess" + princessRank)
                .ToArray();
            // Shop items with the same category qualify only if no purchased item shares both
            // ItemId.Name and ItemId.Type, so a clothing piece is not offered once owned.
            PlayerCustomizationShopItem[] possiblePrincessWardrobeElements = _playerCustomizationShopManager
                .PlayerCustomizationShopItems
                .Items
                .Where(x => x.PrincessLootCategory == "Princess" + princessRank
                    && !_playerCustomizationShopManager.PlayerCustomizationState.PurchasedItems.Any(y => y.ItemId.Name == x.ItemId.Name && y.ItemId.Type == x.ItemId.Type))
                .ToArray();

            // dodaj możliwe nagrody na listę
            possibleRewards.Add(PrincessWakeUpRewardType.SoftCoins, princessLootData.SoftCoins);

            // Hard coins are offered only outside premium mode, while soft coins, added just
            // above, are always a candidate type.
            if (!_versionManager.PremiumMode)
            {
                possibleRewards.Add(PrincessWakeUpRewardType.HardCoins, princessLootData.HardCoins);
            }

            if (possiblePrincessMazeElements.Any())
            {
                List<InventoryBoardObject> inventoryList = new List<InventoryBoardObject>();
                foreach (InventoryBoardObject possiblePrincessMazeElement in possiblePrincessMazeElements)
                {
                    // Probability acts as a repeat count, not a fraction: an element with
                    // Probability 3 is added three times and one without a value once, so within
                    // this pool the first is drawn three times as often. A value of zero or below
                    // adds it zero times.
                    int repreat = 1;
                    if (possiblePrincessMazeElement.Probability.HasValue) repreat = possiblePrincessMazeElement.Probability.Value;

                    for (int i = 0; i < repreat; i++)
                    {
                        inventoryList.Add(possiblePrincessMazeElement);
                    }
                }
                
                // The pool can still be empty when every element had a Probability of zero or
                // less; adding an empty array would let GetRandomReward choose a type with nothing
                // in it to pick.
                if (inventoryList.Any()) possibleRewards.Add(PrincessWakeUpRewardType.MazeElement, inventoryList.ToArray());
            }

            if (possiblePrincessWardrobeElements.Any())
            {
                List<PlayerCustomizationShopItem> shopItemList = new List<PlayerCustomizationShopItem>();
                foreach (PlayerCustomizationShopItem playerCustomizationShopItem in possiblePrincessWardrobeElements)
                {
                    int repreat = 1;
                    // Same repeat-count weighting as for maze elements.
                    if (playerCustomizationShopItem.Probability.HasValue) repreat = playerCustomizationShopItem.Probability.Value;

                    for (int i = 0; i < repreat; i++)
                    {
                        shopItemList.Add(playerCustomizationShopItem);
                    }
                }

                if (shopItemList.Any()) possibleRewards.Add(PrincessWakeUpRewardType.WardrobeElement, shopItemList.ToArray());
            }

            PrincessWakeUpRewardType randomRewardType;
            object randomReward;

            // --- pozwól graczowi dostać wybraną nagrodę, gdy jest wymuszone, aby dał mu z w pierwszej kolejności określony element w tym przypadku
            // jest to wybór takiego samego kapelutka jeśli gracz go dotychczas nie dostał
            if (MainStoryProvider.PersistentContext.Output.PrincessWakeupExplanation.ForceToGiveRedHeadbandForWakingUpPrincess)
            {
                // The headband is looked up in the full shop catalog by type Cap and name, without
                // the rank or purchase filters used for the pools; if the catalog lacks it, the
                // normal random draw runs instead.
                PlayerCustomizationShopItem playerCustomizationShopItem = _playerCustomizationShopManager.PlayerCustomizationShopItems.Items
                    .Where(x => x.ItemId.Type == PlayerCustomizationElementType.Cap && x.ItemId.Name == "HeadbandRed").FirstOrDefault();
                if (playerCustomizationShopItem != null)
                {
                    randomReward = playerCustomizationShopItem;
                    randomRewardType = PrincessWakeUpRewardType.WardrobeElement;
                }
                else
                {
                    randomReward = GetRandomReward(possibleRewards, out randomRewardType);
                }
            }
            else
            {
                randomReward = GetRandomReward(possibleRewards, out randomRewardType);
            }

            // gracz dostaje nagrodę
            switch (randomRewardType)
            {
                // The pool value is cast back to the type stored under that key: an int amount for
                // coins, and an InventoryBoardObject or PlayerCustomizationShopItem for elements.
                // Any other type throws in the default case.
                case PrincessWakeUpRewardType.SoftCoins:
                    var softCoinsReward = new SoftCoinsPrincessWakeUpReward((int) randomReward);
                    _storeManager.GiveCoins(softCoinsReward.Value, ResourceItemType.Princess, "princessReward");
                    return softCoinsReward;
                case PrincessWakeUpRewardType.HardCoins:
                    HardCoinsPrincessWakeUpReward hardCoinsReward = new HardCoinsPrincessWakeUpReward((int) randomReward);
                    _storeManager.GiveGems(hardCoinsReward.Value, ResourceItemType.Princess, "princessReward");
                    return hardCoinsReward;
                case PrincessWakeUpRewardType.MazeElement:
                    var mazeElementReward = new MazeElementPrincessWakeUpReward((InventoryBoardObject)randomReward);
                    // Maze elements are granted by name as a free inventory object.
                    _inventoryManager.AddFreeObject(mazeElementReward.MazeElement.Name);
                    return mazeElementReward;
                case PrincessWakeUpRewardType.WardrobeElement:
                    var wardrobeElementReward = new WardrobeElementPrincessWakeUpReward(((PlayerCustomizationShopItem) randomReward).ItemId);
                    // Wardrobe rewards are recorded as bought, and the purchased-item filter reads
                    // that record on later draws.
                    _playerCustomizationShopManager.ItemBought(wardrobeElementReward.WardrobeElement);
                    return wardrobeElementReward;
                default:
                    throw new NotImplementedException(string.Format("typ '{0}' nie jest obsługiwany jako nagroda od księżniczki", randomRewardType));
            }
        }

        /// <summary>
        /// Draws in two steps: first a reward type, where each key counts once whatever its array
        /// size, then an entry of that type's array. Both indices are requested from
        /// Math1D.RandomRange with bounds 0 and count minus one. E.g. with pools SoftCoins,
        /// HardCoins and MazeElement, maze elements are one of three type choices even if their
        /// array holds ten entries.
        /// </summary>
        private object GetRandomReward(Dictionary<PrincessWakeUpRewardType, Array> possibleRewards, out PrincessWakeUpRewardType randomRewardType)
        {
            // losujemy typ nagrody
            var possibleRewardsKeys = possibleRewards.Keys.ToList();
            randomRewardType = possibleRewardsKeys[Math1D.RandomRange(0, possibleRewardsKeys.Count - 1)];

            // losujemy którą nagrodę tego typu otrzyma gracz
            var rewardArray = possibleRewards[randomRewardType];
            return rewardArray.GetValue(Math1D.RandomRange(0, rewardArray.Length - 1));
        }

        /// <summary>
        /// Entry point after a princess is woken. The reward is already granted by the time the
        /// popup opens, so dismissing it does not change what the player received.
        /// </summary>
        public void ShowWakeUpReward(int princessRank, IUiObject parentUi = null, Action okCallback = null)
        {
            SoundController.Instance.PlayCastleWakeUpPrincessCompleteKiss();

            // wylosacz nagrode za uratowanie ksiezniczki
            var princessWakeUpReward = GetPrincessWakeUpReward(princessRank);

            // notyfikacja o odblokowaniu nagrody z garderoby
            if (princessWakeUpReward.Type == PrincessWakeUpRewardType.WardrobeElement)
            {
                var wardrobeElementReward = (WardrobeElementPrincessWakeUpReward) princessWakeUpReward;
                // Listeners learn about the new clothing item before the popup appears.
                WardrobeEventAggregator.Instance.RaiseWardrobeItemReceived(wardrobeElementReward.WardrobeElement);
            }

            // --- wymus notyfikacje pokazania stroju za obudzenie ksiezniczki
            if (MainStoryProvider.PersistentContext.Output.PrincessWakeupExplanation.ForceToGiveRedHeadbandForWakingUpPrincess)
            {
                // In the forced main-story case, the caller's parent and callback are discarded:
                // the popup opens without a parent, and accepting it raises the main-story event
                // instead.
                parentUi = null;
                okCallback = MainStoryEventAggregator.RaisePrincessWakeUpRewardAccepted;
            }

            // pokaz gratulacje i nagrode za uratowanie ksiezniczki
            Ui.ShowPrincessWakeUpRewardPopup(princessWakeUpReward, parentUi, okCallback);
        }
    }
}
