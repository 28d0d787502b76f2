/*
 * Runs a wardrobe screen that shows a player model, lets the user try on shop customization
 * elements, and charges for and applies them. Awake builds the preview player and one group list
 * per inventory group. OnShow subscribes to selection events and reloads either the saved snapshot
 * or the current customization. Each select or unselect updates a temporary selection and the
 * shared PlayerCustomizationDisplayInfo.Settings, then re-marks the group's elements and refreshes
 * the preview, prices and Change button. Change takes the coins and gems and reports each item to
 * PlayerCustomizationShop; if it cannot pay, it snapshots the preview so the next show restores
 * it, and OnClose drops that snapshot.
 */
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts.Castle.PlayerCustomization;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players;
using Passage.Assets.Scripts.PlayerCustomization;
using Passage.Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Castle.UI
{
    public class UiPlayerWardrobeContentBehavior : UiContentBehavior {

        public override string Name { get { return "PlayerWardrobe"; } }
        public GameObject PlayerPrefab;
        public GameObject PlayerPanel;
        public GameObject WardrobeContent;
        public WardrobeGroupListBehavior WardrobeGroupListPrefab;
        public GameObject ChangeButton;
        public RectTransform ChangeButtonRectTransform;
        public Canvas ChangeButtonCanvas;
        public GameObject CoinsPriceInfo;
        public GameObject GemsPriceInfo;
        public Text CoinsPriceInfoValue;
        public Text GemsPriceInfoValue;
        /// <summary>
        /// Set false by OnShow and UiOpenStart and true by UiOpenDone. While false, Update holds
        /// the model at its panel origin and ShowWardrobeGroup leaves the facing direction
        /// unchanged.
        /// </summary>
        public bool UiOpenAnimationEnded { get; private set; }

        /// <summary>
        /// Read from the persistent main story context on every access. When true, the screen opens
        /// on the Cap group, drops the current cap, and locks Cap scrolling until an element is
        /// selected.
        /// </summary>
        private bool MainStoryForceToWearRedHeadband
        {
            get { return MainStoryProvider.PersistentContext.Output.CastleExplanation.WardrobeExplanation.ForceToWearRedHeadband; }
        }
      
        private GameObject _playerGameObject;
        private IPlayerCustomizationShopInventoryLoader _inventoryLoader = PlayerCustomizationShopInventoryLoader.Instance;
        /// <summary>
        /// One group list per inventory group type, built in Awake; Add throws if the loader
        /// returns two groups with the same type.
        /// </summary>
        private Dictionary<PlayerCustomizationShopInventoryGroupType, WardrobeGroupListBehavior> _wardrobeGroups;
        /// <summary>
        /// Starts facing down; ShowWardrobeGroup turns it up for Emblem and down for every other
        /// group, and RotatePlayer steps it with ChangeBy.
        /// </summary>
        private IFacingDirection _playerDirection = new FacingDirection(Vector2.down);
        private PlayerBoardObjectDisplayBehavior _playerDisplayBehavior;
        private PlayerBoardObjectCustomLookBehavior _playerCustomLookBehavior;
        /// <summary>
        /// What the user has tried on, at most one shop item per element type. It drives the
        /// prices, the Change button and what Change commits, and it is cleared by
        /// UnselectAllWardrobeElements.
        /// </summary>
        private IDictionary<PlayerCustomizationElementType, PlayerCustomizationShopInventoryItem> _temporarySelection = new Dictionary<PlayerCustomizationElementType, PlayerCustomizationShopInventoryItem>();
        /// <summary>
        /// Cached by RefreshInfo and read by Change, so they always match the last refresh rather
        /// than being recomputed at purchase time.
        /// </summary>
        private int _coinsPrice, _gemsPrice;
        /// <summary>
        /// Snapshot of the preview settings saved when Change could not pay. When non-empty,
        /// ResetWardrobe restores it instead of the current customization; OnClose replaces it with
        /// an empty dictionary.
        /// </summary>
        private IDictionary<PlayerCustomizationElementType, string> _setCustomizationOnStart;
 
        protected override void Awake()
        {
            base.Awake();
            _setCustomizationOnStart = new Dictionary<PlayerCustomizationElementType, string>();
            // Parenting keeps world position, so Update then zeroes the local position while the
            // opening animation runs.
            _playerGameObject = (GameObject) Instantiate(PlayerPrefab, Vector2.zero, Quaternion.identity);
            var player = _playerGameObject.GetComponent<PlayerBoardObjectBehavior>();
            player.InitializeAfterInstantiate(new PlayerBoardObjectDescriptor(Int32Vector2.Zero, Int32Vector2.Down));
            _playerDisplayBehavior = player.DisplayBehavior;
            _playerCustomLookBehavior = player.CustomLookBehavior;
            _playerGameObject.transform.SetParent(PlayerPanel.transform, true);
            _playerGameObject.transform.localScale = new Vector3(160, 160, 1);
            _wardrobeGroups = new Dictionary<PlayerCustomizationShopInventoryGroupType, WardrobeGroupListBehavior>();
            // The inventory is loaded once here; every group list gets a reference to this
            // behavior and is parented without keeping world position so it lays out in the
            // content area.
            foreach (var group in _inventoryLoader.Load().Groups)
            {
                var behavior = (WardrobeGroupListBehavior) Instantiate(WardrobeGroupListPrefab, Vector2.zero, Quaternion.identity);
                behavior.UiPlayerWardrobeContentBehavior = this;
                behavior.SetPlayerCustomizationGroup(group);
                behavior.transform.SetParent(WardrobeContent.transform, false);
                _wardrobeGroups.Add(group.Type, behavior);
            }
            // At this point UiOpenAnimationEnded is false, so only the group visibility changes
            // and not the facing direction.
            SetToDefault();
        }

        public override void OnShow()
        {
            MainStoryEventAggregator.RaiseWardrobeShowing();
            // Subscribed here and removed in OnHide; the pair keeps repeated show/hide cycles from
            // stacking handlers.
            WardrobeEventAggregator.Instance.WardrobeElementSelected += WardrobeEventAggregator_WardrobeElementSelected;
            WardrobeEventAggregator.Instance.WardrobeElementUnselected += WardrobeEventAggregator_WardrobeElementUnselected;
            foreach (var group in _wardrobeGroups)
            {
                // Inertia stays off during the opening animation and is turned back on in
                // UiOpenDone.
                group.Value.DisableScrollInertia();
            }
            // Runs before base.OnShow so the selection and prices are already set when the base
            // show logic runs.
            ResetWardrobe();
            UiOpenAnimationEnded = false;
            base.OnShow();

            // In the main story step, horizontal scrolling of the Cap group is locked and the red
            // headband element is handed to the story; OnWardrobeElementSelectionChanged unlocks
            // scrolling.
            if (MainStoryForceToWearRedHeadband)
            {
                var group = _wardrobeGroups[PlayerCustomizationShopInventoryGroupType.Cap];
                group.PanelScrollRect.horizontal = false;
                MainStoryEventAggregator.RaiseWardrobeOpened(group.HeadbandRedWardrobeElementTransform, group.HeadbandRedWardrobeElementCanvas);
            }
        }
        
        public override void OnHide()
        {
            WardrobeEventAggregator.Instance.WardrobeElementSelected -= WardrobeEventAggregator_WardrobeElementSelected;
            WardrobeEventAggregator.Instance.WardrobeElementUnselected -= WardrobeEventAggregator_WardrobeElementUnselected;
            foreach (var group in _wardrobeGroups)
            {
                group.Value.DisableScrollInertia();
            }
            base.OnHide();
        }

        public override void OnClose()
        {
            MainStoryEventAggregator.RaiseWardrobeClosing();
            base.OnClose();
            // Dropping the snapshot makes the next open start from the current customization
            // again.
            _setCustomizationOnStart = new Dictionary<PlayerCustomizationElementType, string>();
            GameManager.Instance.PlayerCustomizationShop.ResetPlayerCustomizationDisplayInfoSettings();
        }

        private void Update()
        {
            if (!UiOpenAnimationEnded)
            {
                _playerGameObject.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
      
        public override void UiOpenDone()
        {
            base.UiOpenDone();
            UiOpenAnimationEnded = true;
            // The screen may have been hidden before the animation ended, and OnHide already
            // disabled inertia.
            if (IsVisible)
            {
                foreach (var group in _wardrobeGroups)
                {
                    group.Value.EnableScrollInertia();
                }
            }
        }
      
        public void UiOpenStart()
        {
            UiOpenAnimationEnded = false;
        }
      
        private void ResetWardrobe()
        {
            // Selection flags and the temporary selection are cleared first; LoadCustomization
            // then overwrites each slot it contains.
            UnselectAllWardrobeElements();
            if (_setCustomizationOnStart.Any())
            {
                // Restoring a snapshot only refreshes the info, so the group that was open stays
                // open.
                LoadCustomization(_setCustomizationOnStart);
                RefreshInfo();
            }
            else
            {
                // Removes the first Cap entry from the current settings list before loading, so no
                // cap element is preselected.
                FtuxTryForceToWearRedHeadband();
                LoadCustomization(Game.PlayerCustomizationShop.CurrentCustomizationSettings);
                SetToDefault();
            }
        }

        private void UnselectAndReload()
        {
            UnselectAllWardrobeElements();
            LoadCustomization(Game.PlayerCustomizationShop.CurrentCustomizationSettings);
        }

        /// <summary>
        /// Add throws if the list holds two items of the same element type.
        /// </summary>
        private void LoadCustomization(IList<PlayerCustomizationItem> customization)
        {
            var customizationDict = new Dictionary<PlayerCustomizationElementType, string>();
            for (var i = 0; i < customization.Count; i++)
            {
                var item = customization[i];
                customizationDict.Add(item.Type, item.Name);
            }
            LoadCustomization(customizationDict);
        }
        
        /// <summary>
        /// Writes every slot into the preview before selecting, so FindWardrobeElementToSelect sees
        /// the full customization and set elements can match. A slot whose group has no matching
        /// element selects nothing.
        /// </summary>
        private void LoadCustomization(IDictionary<PlayerCustomizationElementType, string> customization)
        {
            foreach (var item in customization)
            {
                // Written into the preview before matching so a set element can match against
                // every slot in the customization.
                PlayerCustomizationDisplayInfo.Settings[item.Key] = item.Value;
                var type = PlayerCustomizationShopInventoryFactory.CustomizationElementTypeToShopInventoryGroupType(item.Key);
                var elements = _wardrobeGroups[type].WardrobeElements;
                var element = FindWardrobeElementToSelect(elements, customization);
                if (element != null) SelectWardrobeElement(element);
            }
        }

        private void FtuxTryForceToWearRedHeadband()
        {
            if (MainStoryForceToWearRedHeadband)
            {
                var items = Game.PlayerCustomizationShop.CurrentCustomizationSettings;
                for (var i = 0; i < items.Count; i++)
                {
                    if (items[i].Type == PlayerCustomizationElementType.Cap)
                    {
                        items.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first element whose every item type and name appears in the customization,
        /// or null. For example, a set {Cap "a", Emblem "b"} fails against {Cap "a"} because Emblem
        /// is missing. An element with an empty item set matches anything.
        /// </summary>
        private WardrobeElementBehavior FindWardrobeElementToSelect(IList<WardrobeElementBehavior> elements,
            IDictionary<PlayerCustomizationElementType, string> customization)
        {
            var items = Game.PlayerCustomizationShop.CurrentCustomizationSettings;
            for (var i = 0; i < elements.Count; i++)
            {
                var element = elements[i];
                var isSelected = true;
                for (var j = 0; j < element.ShopInventoryItemSet.Length; j++)
                {
                    var itemToCompare = element.ShopInventoryItemSet[j].ItemId;
                    string nameToCompare;
                    if (!customization.TryGetValue(itemToCompare.Type, out nameToCompare) || itemToCompare.Name != nameToCompare)
                    {
                        isSelected = false;
                        break;
                    }
                }
                if (isSelected) return element;
            }
            return null;
        }

        private void SetToDefault()
        {
            RefreshInfo();
            // The main story step opens on Cap so the headband is on screen; otherwise the default
            // group is Shirt.
            ShowWardrobeGroup(MainStoryForceToWearRedHeadband ? PlayerCustomizationShopInventoryGroupType.Cap 
                : PlayerCustomizationShopInventoryGroupType.Shirt);
        }
        
        /// <summary>
        /// Switching groups throws away unpaid try-ons and reloads the current customization.
        /// </summary>
        public void ChangeGroupSelected(PlayerCustomizationShopInventoryGroupType type)
        {
            ShowWardrobeGroup(type);
            UnselectAndReload();
        }
        
        private void ShowWardrobeGroup(PlayerCustomizationShopInventoryGroupType type)
        {
            if (UiOpenAnimationEnded)
            {
                if (type == PlayerCustomizationShopInventoryGroupType.Emblem)
                {
                    _playerDirection.ChangeTo(Vector2.up);
                }
                else
                {
                    _playerDirection.ChangeTo(Vector2.down);
                }
                ApplyFacingDirectionToPlayerModel();
            }
            // Guards calls made before Awake has built the groups.
            if (_wardrobeGroups == null) return;
            foreach (var group in _wardrobeGroups)
            {
                if (group.Key == type)
                {
                    group.Value.Show();
                }
                else
                {
                    group.Value.Hide();
                }
            }
        }

        private void WardrobeEventAggregator_WardrobeElementSelected(object sender, EventArgs<WardrobeElementBehavior> e)
        {
            OnWardrobeElementSelected(e.Data);
        }

        private void WardrobeEventAggregator_WardrobeElementUnselected(object sender, EventArgs<WardrobeElementBehavior> e)
        {
            OnWardrobeElementUnslected(e.Data);
        }

        private void SelectWardrobeElement(WardrobeElementBehavior element)
        {
            OnWardrobeElementSelected(element);
        }

        private void UnselectWardrobeElement(WardrobeElementBehavior element)
        {
            OnWardrobeElementUnslected(element);
        }

        /// <summary>
        /// Clears only the selection state; PlayerCustomizationDisplayInfo.Settings keeps its
        /// entries until overwritten or unselected.
        /// </summary>
        private void UnselectAllWardrobeElements()
        {
            _temporarySelection.Clear();
            foreach (var group in _wardrobeGroups)
                for (var i = 0; i < group.Value.WardrobeElements.Count; i++)
                {
                    group.Value.WardrobeElements[i].IsSelected = false;
                }
        }

        /// <summary>
        /// One element can cover several element types; each item is written both to the temporary
        /// selection and to the preview settings.
        /// </summary>
        private void OnWardrobeElementSelected(WardrobeElementBehavior element)
        {
            var elements = element.ShopInventoryItemSet;
            for (var i = 0; i < elements.Length; i++)
            {
                var shopItem = elements[i];
                var item = shopItem.ItemId;
                _temporarySelection[item.Type] = shopItem;
                PlayerCustomizationDisplayInfo.Settings[item.Type] = item.Name;
            }
            OnWardrobeElementSelectionChanged(element);
        }

        /// <summary>
        /// Removes each item's type from both the temporary selection and the preview settings, so
        /// the slot shows nothing until another element is selected.
        /// </summary>
        private void OnWardrobeElementUnslected(WardrobeElementBehavior element)
        {
            var elements = element.ShopInventoryItemSet;
            for (var i = 0; i < elements.Length; i++)
            {
                var item = elements[i].ItemId;
                _temporarySelection.Remove(item.Type);
                if (PlayerCustomizationDisplayInfo.Settings.ContainsKey(item.Type))
                {
                    PlayerCustomizationDisplayInfo.Settings.Remove(item.Type);
                }
            }
            OnWardrobeElementSelectionChanged(element);
        }

        /// <summary>
        /// For every item type the element touches, finds that type's group and marks only the
        /// first element that matches the whole temporary selection. Selecting a single Cap can
        /// therefore clear a set element that also holds that cap. RefreshInfo runs once per item.
        /// </summary>
        private void OnWardrobeElementSelectionChanged(WardrobeElementBehavior element)
        {
            var elements = element.ShopInventoryItemSet;
            for (var i = 0; i < elements.Length; i++)
            {
                var item = elements[i].ItemId;
                var type = PlayerCustomizationShopInventoryFactory.CustomizationElementTypeToShopInventoryGroupType(item.Type);
                var group = _wardrobeGroups[type];
                var elementToSelect = FindWardrobeElementToSelect(group.WardrobeElements, TemporarySelectionToCustomization());
                for (var j = 0; j < group.WardrobeElements.Count; j++)
                {
                    var elementToCompare = group.WardrobeElements[j];
                    elementToCompare.IsSelected = elementToSelect != null && elementToCompare == elementToSelect;
                }
                RefreshInfo();
            }

            // In the main story step, any selection change points the story at the Change button
            // and unlocks Cap scrolling.
            if (MainStoryForceToWearRedHeadband)
            {
                MainStoryEventAggregator.RaiseWardrobeElementSelected(ChangeButtonRectTransform, ChangeButtonCanvas);
                var group = _wardrobeGroups[PlayerCustomizationShopInventoryGroupType.Cap];
                group.PanelScrollRect.horizontal = true;
            }
        }

        private void RefreshInfo()
        {
            if (_playerCustomLookBehavior != null)
            {
                _playerCustomLookBehavior.Refresh();
            }
            RefreshChangeButtonActivity();
            // These prices are what Change charges, so this must run after every selection change.
            CalculateSelectedElementsPrices(out _coinsPrice, out _gemsPrice);
            CoinsPriceInfo.SetActive(_coinsPrice > 0);
            GemsPriceInfo.SetActive(_gemsPrice > 0);
            CoinsPriceInfoValue.text = _coinsPrice.ToString();
            GemsPriceInfoValue.text = _gemsPrice.ToString();
        }

        /// <summary>
        /// Adds up the prices of unowned items, split by price type; other price types add nothing.
        /// Example: unowned Cap at 50 SoftCoin, owned Shirt at 30, unowned Emblem at 5 HardCoin
        /// gives sc = 50 and hc = 5.
        /// </summary>
        private void CalculateSelectedElementsPrices(out int sc, out int hc)
        {
            sc = hc = 0;

            if (_temporarySelection == null || _temporarySelection.Count == 0) return;

            foreach (var selection in _temporarySelection)
            {
                var item = selection.Value;
                if (!item.Owned)
                {
                    switch (item.PriceType)
                    {
                        case CustomizationPriceType.SoftCoin:
                            sc += item.Price;
                            break;
                        case CustomizationPriceType.HardCoin:
                            hc += item.Price;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the type-to-name form that FindWardrobeElementToSelect needs from the tried-on
        /// shop items.
        /// </summary>
        private IDictionary<PlayerCustomizationElementType, string> TemporarySelectionToCustomization()
        {
            var customization = new Dictionary<PlayerCustomizationElementType, string>();
            foreach (var item in _temporarySelection)
            {
                customization.Add(item.Key, item.Value.ItemId.Name);
            }
            return customization;
        }

        /// <summary>
        /// The button shows if any current slot has a different name in the selection, or if Cap or
        /// Emblem is worn in one and absent from the other. Example: current has Cap "x" and the
        /// selection has no Cap, so it shows. Other slots missing from the selection do not count.
        /// </summary>
        private void RefreshChangeButtonActivity()
        {
            var hasChangedCustomization = false;
            foreach (var item in Game.PlayerCustomizationShop.CurrentCustomizationSettings)
            {
                PlayerCustomizationShopInventoryItem newItem;
                if (_temporarySelection.TryGetValue(item.Type, out newItem) && newItem.ItemId.Name != item.Name)
                {
                    hasChangedCustomization = true;
                }
            }
            if (!hasChangedCustomization)
            {
                // Only Cap and Emblem are checked for presence, matching the two slots Change can
                // switch off with ItemOff.
                var customizationCapHasHeadband = Game.PlayerCustomizationShop.CurrentCustomizationSettings.Any(x => x.Type == PlayerCustomizationElementType.Cap);
                var customizationEmblemHasEmblem = Game.PlayerCustomizationShop.CurrentCustomizationSettings.Any(x => x.Type == PlayerCustomizationElementType.Emblem);
                var temporarySelectionHasHeadband = _temporarySelection.ContainsKey(PlayerCustomizationElementType.Cap);
                var temporarySelectionHasEmblem = _temporarySelection.ContainsKey(PlayerCustomizationElementType.Emblem);
                if (customizationCapHasHeadband != temporarySelectionHasHeadband
                    || customizationEmblemHasEmblem != temporarySelectionHasEmblem)
                {
                    hasChangedCustomization = true;
                }
            }
            ChangeButton.SetActive(hasChangedCustomization);
        }
        
        /// <summary>
        /// Both checks run before anything is taken, so a failed gem check never costs coins. In
        /// premium mode gems are neither checked nor taken.
        /// </summary>
        public void Change()
        {
            var hasEnoughCoins = Game.StoreTaker.IsTakeCoinsPossible(_coinsPrice, this);
            var hasEnoughGems = Game.Version.PremiumMode || Game.StoreTaker.IsTakeGemsPossible(_gemsPrice, this);
            if (hasEnoughCoins && hasEnoughGems)
            {
                Game.StoreTaker.TakeCoinsIfPossible(_coinsPrice, this, ResourceItemType.Wardrobe, "wardrobe");
                if (!Game.Version.PremiumMode)
                {
                    Game.StoreTaker.TakeGemsIfPossible(_gemsPrice, this, ResourceItemType.Wardrobe, "wardrobe");
                }
                // Unowned items are bought, changed and announced; owned ones are only changed.
                // Setting Owned means the RefreshInfo at the end prices them at zero.
                foreach (var selection in _temporarySelection)
                {
                    var item = selection.Value;
                    if (!item.Owned)
                    {
                        Game.PlayerCustomizationShop.ItemBought(item.ItemId);
                        Game.PlayerCustomizationShop.ItemChanged(item.ItemId);
                        item.Owned = true;
                        WardrobeEventAggregator.Instance.RaiseWardrobeItemBought(item);
                    }
                    else
                    {
                        Game.PlayerCustomizationShop.ItemChanged(item.ItemId);
                        item.Owned = true;
                    }
                }

                // unselected elements
                if (!_temporarySelection.Any(x => x.Key == PlayerCustomizationElementType.Cap))
                {
                    Game.PlayerCustomizationShop.ItemOff(PlayerCustomizationElementType.Cap);
                }
                if (!_temporarySelection.Any(x => x.Key == PlayerCustomizationElementType.Emblem))
                {
                    Game.PlayerCustomizationShop.ItemOff(PlayerCustomizationElementType.Emblem);
                }
                
                WardrobeEventAggregator.Instance.RaiseWardrobeItemChanged();
                // Uses the cached prices from before the final RefreshInfo, so it records what was
                // charged.
                Game.Analytics.CastleInventoryUsedEvent(_gemsPrice, _coinsPrice);
                SoundController.Instance.PlayCastleWardrobeBuyItem();
            }
            else
            {
                // Copies the preview settings so the next ResetWardrobe restores what the user had
                // tried on.
                _setCustomizationOnStart = new Dictionary<PlayerCustomizationElementType, string>(
                    PlayerCustomizationDisplayInfo.Settings);
            }

            RefreshInfo();
            
            if (MainStoryForceToWearRedHeadband)
            {
                MainStoryEventAggregator.RaiseWardrobeElementChanged();
            }
        }

        /// <summary>
        /// Steps the direction by -2 through ChangeBy and applies it to the model with a forced
        /// stop.
        /// </summary>
        public void RotatePlayer()
        {
            _playerDirection.ChangeBy(-2);
            ApplyFacingDirectionToPlayerModel();
        }
        
        private void ApplyFacingDirectionToPlayerModel()
        {
            _playerDisplayBehavior.SetFacingDirectionWithForcedStop(_playerDirection);
        }
    }
}
