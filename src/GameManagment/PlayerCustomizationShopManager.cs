/*
 * Keeps the player's outfit state in key-value storage: the shop catalogue, a loaded flag, the
 * purchased items and the item worn for each element type, each serialized under its own key. The
 * constructor restores a stored catalogue. Initialize then stores a new non-empty catalogue, loads
 * or seeds the purchase state with the default outfit, and pushes the worn items into the shared
 * display settings. ItemBought, GiveShopItem and AddRougePackOutfit grow the purchase list, while
 * ItemChanged and ItemOff edit the worn list, persist it and raise OnPlayerCustomizationChanged.
 * The worn items and the loaded flag are read from storage lazily and then cached.
 */
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts.Castle.UI;
using Passage.Assets.Scripts.GameManagment.PlayerCustomization;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players;
using Passage.Assets.Scripts.PlayerCustomization;
using UnityEngine;

namespace Passage.Assets.Scripts.GameManagment
{
    public class PlayerCustomizationShopManager : IPlayerCustomizationShopManager
    {
        /// <summary>
        /// Storage keys, one per piece of persisted state; the selected-items key is public so code
        /// outside this class can address the same stored entry.
        /// </summary>
        private const string PlayerCustomizationShopItemsKey = "PlayerCustomizationShopItemsKey";
        private const string PlayerCustomizationStateKey = "PlayerCustomizationStateKey";
        public const string PlayerCustomizationSelectedItemsKey = "PlayerCustomizationSelectedItemsKey";
        private const string IsPlayerCustomizationShopLoadedKey = "IsPlayerCustomizationShopLoaded";

        private readonly ISerializer _serializer;
        private readonly IStorageManager _storageManager;
        private readonly IEventRaiser _eventRaiser;
        /// <summary>
        /// Cached loaded flag; null means storage has not been read yet, so the property reads it
        /// at most once.
        /// </summary>
        private bool? _isPlayerCustomizationShopLoaded;

        /// <summary>
        /// Worn items, meant to hold one entry per element type; null until
        /// CurrentCustomizationSettings is first read.
        /// </summary>
        private List<PlayerCustomizationItem> _currentCustomizationSettings;
        /// <summary>
        /// Starting outfit covering eight element types; it seeds both the worn list and the
        /// initial purchases when storage has none.
        /// </summary>
        private static readonly List<PlayerCustomizationItem> _defaultPlayerCustomizationSettings = new List<PlayerCustomizationItem>
        {
            new PlayerCustomizationItem { Type = PlayerCustomizationElementType.Hair, Name = "Chocolate" },
            new PlayerCustomizationItem { Type = PlayerCustomizationElementType.Shirt, Name = "White" },
            new PlayerCustomizationItem { Type = PlayerCustomizationElementType.Cloak, Name = "Blue" },
            new PlayerCustomizationItem { Type = PlayerCustomizationElementType.Pants, Name = "Red" },
            new PlayerCustomizationItem { Type = PlayerCustomizationElementType.Boots, Name = "Sienna" },
            new PlayerCustomizationItem { Type = PlayerCustomizationElementType.Skin, Name = "White0" },
            new PlayerCustomizationItem { Type = PlayerCustomizationElementType.Belt, Name = "Brown@BrownBeltWithGoldBuckle" },
            new PlayerCustomizationItem { Type = PlayerCustomizationElementType.BeltBuckle, Name = "Gold@BrownBeltWithGoldBuckle" },
        };

        /// <summary>
        /// Alternate fixed outfit over the same eight element types, exposed through
        /// GhostCustomizationSettings.
        /// </summary>
        private static readonly List<PlayerCustomizationItem> _ghostCustomizationSettings = new List<PlayerCustomizationItem>
        {
            new PlayerCustomizationItem { Type = PlayerCustomizationElementType.Hair, Name = "Merino" },
            new PlayerCustomizationItem { Type = PlayerCustomizationElementType.Shirt, Name = "White" },
            new PlayerCustomizationItem { Type = PlayerCustomizationElementType.Cloak, Name = "White" },
            new PlayerCustomizationItem { Type = PlayerCustomizationElementType.Pants, Name = "White" },
            new PlayerCustomizationItem { Type = PlayerCustomizationElementType.Boots, Name = "Sienna" },
            new PlayerCustomizationItem { Type = PlayerCustomizationElementType.Skin, Name = "Ghost0" },
            new PlayerCustomizationItem { Type = PlayerCustomizationElementType.Belt, Name = "Black@BlackBeltWithSilverBuckle" },
            new PlayerCustomizationItem { Type = PlayerCustomizationElementType.BeltBuckle, Name = "Silver@BlackBeltWithSilverBuckle" },
        };

        /// <summary>
        /// Raised through the event raiser after ItemChanged or ItemOff has persisted the new worn
        /// list.
        /// </summary>
        public event System.EventHandler<System.EventArgs> OnPlayerCustomizationChanged;

        public PlayerCustomizationShopManager(ISerializer serializer, IStorageManager storageManager, IEventRaiser eventRaiser)
        {
            _serializer = serializer;
            _storageManager = storageManager;
            _eventRaiser = eventRaiser;

            // Restores a stored catalogue; if none was stored, PlayerCustomizationShopItems stays
            // null until Initialize receives a non-empty array.
            ResetItems();
        }

        public PlayerCustomizationShopItems PlayerCustomizationShopItems { get; private set; }
        public PlayerCustomizationState PlayerCustomizationState { get; private set; }

        public bool IsPlayerCustomizationShopLoaded
        {
            get
            {
                if (!_isPlayerCustomizationShopLoaded.HasValue)
                {
                    // A missing stored value counts as false, and that false is cached as well, so
                    // only Initialize can change the cached answer afterwards.
                    _isPlayerCustomizationShopLoaded = _storageManager.GetStorageBoolean(IsPlayerCustomizationShopLoadedKey) ?? false;
                }

                return _isPlayerCustomizationShopLoaded.GetValueOrDefault();
            }
        }

        public List<PlayerCustomizationItem> CurrentCustomizationSettings
        {
            get
            {
                if (_currentCustomizationSettings == null)
                {
                    // When deserialization yields null, a fresh copy of the defaults is used and
                    // written back, so the next read after a restart finds it in storage.
                    _currentCustomizationSettings = _serializer.Deserialize<List<PlayerCustomizationItem>>(_storageManager.GetStorageString(PlayerCustomizationSelectedItemsKey));
                    if (_currentCustomizationSettings == null)
                    {
                        _currentCustomizationSettings = DefaultPlayerCustomizationSettings.ToList();
                        PersistCurrentCustomizationSettings();
                    }
                }

                return _currentCustomizationSettings;
            }
            set
            {
                // Caches the given list reference and writes it to storage at once, so every
                // assignment is persisted.
                _currentCustomizationSettings = value;
                PersistCurrentCustomizationSettings();
            }
        }

        private void PersistCurrentCustomizationSettings()
        {
            _storageManager.SetStorageValue(PlayerCustomizationSelectedItemsKey, _serializer.Serialize(_currentCustomizationSettings));
        }

        /// <summary>
        /// A null or empty catalogue leaves the stored catalogue and loaded flag untouched; the
        /// purchase state is still loaded and the display settings reset in every case.
        /// </summary>
        public void Initialize(PlayerCustomizationShopItem[] playerCustomizationShopItems)
        {
            if (playerCustomizationShopItems != null && playerCustomizationShopItems.Length > 0)
            {
                _storageManager.SetStorageValue(PlayerCustomizationShopItemsKey, _serializer.Serialize(playerCustomizationShopItems));

                ResetItems(playerCustomizationShopItems);

                _isPlayerCustomizationShopLoaded = true;
                _storageManager.SetStorageValue(IsPlayerCustomizationShopLoadedKey, _isPlayerCustomizationShopLoaded.GetValueOrDefault());
            }

            PlayerCustomizationState = _serializer.Deserialize<PlayerCustomizationState>(_storageManager.GetStorageString(PlayerCustomizationStateKey));

            // A missing state, or one with no purchases, is replaced by the default outfit marked
            // as purchased and saved; on a first launch this gives eight purchased items.
            if (PlayerCustomizationState == null || PlayerCustomizationState.PurchasedItems.Length == 0)
            {
                PlayerCustomizationState = new PlayerCustomizationState
                {
                    PurchasedItems = DefaultPlayerCustomizationSettings.Select(x => GetPurchasedItem(x)).ToArray()
                };

                _storageManager.SetStorageValue(PlayerCustomizationStateKey, _serializer.Serialize(PlayerCustomizationState));
            }

            // Runs last so the display reflects the worn items once catalogue and purchase state
            // are settled.
            ResetPlayerCustomizationDisplayInfoSettings();
        }

        public void ResetPlayerCustomizationDisplayInfoSettings()
        {
            // Settings are filled before the event is raised so listeners handling the reset read
            // the new values.
            SetPlayerCustomizationDisplayInfoSettings(CurrentCustomizationSettings);

            WardrobeEventAggregator.Instance.RaiseDisplayInfoSettingsResetRequested();
        }

        public void SetPlayerCustomizationDisplayInfoSettings(IEnumerable<PlayerCustomizationItem> playerCustomizationSelectedItems)
        {
            // Cleared first so element types absent from the given list keep no earlier value.
            PlayerCustomizationDisplayInfo.Settings.Clear();

            foreach (var item in playerCustomizationSelectedItems)
            {
                PlayerCustomizationDisplayInfo.Settings.Add(item.Type, item.Name);
            }
        }

        /// <summary>
        /// Appends without a duplicate check; GiveShopItem and AddRougePackOutfit check ownership
        /// before calling. The whole state is re-serialized on each call.
        /// </summary>
        public void ItemBought(PlayerCustomizationItem selectedWardrobeItem)
        {
            var purchasedItems = PlayerCustomizationState.PurchasedItems.ToList();

            purchasedItems.Add(GetPurchasedItem(selectedWardrobeItem));
            PlayerCustomizationState.PurchasedItems = purchasedItems.ToArray();

            _storageManager.SetStorageValue(PlayerCustomizationStateKey, _serializer.Serialize(PlayerCustomizationState));
        }

        public void ItemChanged(PlayerCustomizationItem selectedWardrobeItem)
        {
            // Edits a copy and assigns it back through the property setter, which replaces the
            // cache and persists it in one step.
            var currentSettings = CurrentCustomizationSettings.ToList();

            // SingleOrDefault throws if the worn list holds two entries of the same type, so the
            // one-entry-per-type rule must hold.
            var selectedItem = currentSettings.Where(x => x.Type == selectedWardrobeItem.Type).SingleOrDefault();
            if (selectedItem != null)
            {
                // Replaces the existing entry with a new object, so an item object shared with the
                // catalogue or the defaults is never renamed.
                currentSettings[currentSettings.IndexOf(selectedItem)] = new PlayerCustomizationItem { Type = selectedItem.Type, Name = selectedWardrobeItem.Name };
            }
            else
            {
                // No entry of this type yet, so the caller's object itself is appended; for
                // example, wearing a Cap over the defaults adds a ninth entry.
                currentSettings.Add(selectedWardrobeItem);
            }

            this.CurrentCustomizationSettings = currentSettings.ToList();

            _eventRaiser.RaiseEvent(OnPlayerCustomizationChanged, () => new System.EventArgs());
        }

        public void ItemOff(PlayerCustomizationElementType itemType)
        {
            var currentSettings = CurrentCustomizationSettings.ToList();

            // Taking off a type that is not worn changes nothing: no storage write and no event.
            var selectedItem = currentSettings.Where(x => x.Type == itemType).SingleOrDefault();
            if (selectedItem != null)
            {
                currentSettings.Remove(selectedItem);

                this.CurrentCustomizationSettings = currentSettings.ToList();

                _eventRaiser.RaiseEvent(OnPlayerCustomizationChanged, () => new System.EventArgs());
            }
        }

        private void ResetItems(PlayerCustomizationShopItem[] playerCustomizationShopItems = null)
        {
            if (playerCustomizationShopItems == null)
            {
                // The constructor calls this with no argument, so the stored catalogue is used.
                playerCustomizationShopItems = _serializer.Deserialize<PlayerCustomizationShopItem[]>(_storageManager.GetStorageString(PlayerCustomizationShopItemsKey));
            }

            if (playerCustomizationShopItems == null)
            {
                // Nothing stored: the current catalogue, possibly still null, is left as it is.
                return;
            }

            PlayerCustomizationShopItems = new PlayerCustomizationShopItems();
            PlayerCustomizationShopItems.Items = playerCustomizationShopItems;
        }

        /// <summary>
        /// Copies type and name into a new item so purchase records share no object with the worn
        /// list, the catalogue or the defaults.
        /// </summary>
        private PlayerCustomizationPurchasedItem GetPurchasedItem(PlayerCustomizationItem item)
        {
            return new PlayerCustomizationPurchasedItem
            {
                ItemId = new PlayerCustomizationItem
                {
                    Type = item.Type,
                    Name = item.Name
                }
            };
        }

        /// <summary>
        /// Grants a catalogue item by type and name and needs a loaded catalogue. Items already
        /// owned are skipped, and a pair absent from the catalogue is only logged as an error.
        /// </summary>
        public void GiveShopItem(PlayerCustomizationElementType type, string name)
        {
            var outfit = PlayerCustomizationShopItems.Items.Where(x => x.ItemId.Type == type && x.ItemId.Name == name).FirstOrDefault();

            if (outfit != null)
            {
                if (!PlayerCustomizationState.PurchasedItems.Any(y => y.ItemId.Name == outfit.ItemId.Name && y.ItemId.Type == outfit.ItemId.Type))
                {
                    ItemBought(outfit.ItemId);
                }
            }
            else
            {
                UnityEngine.Debug.LogErrorFormat("incorrect customization item - type: {0}, name: {1}", type, name);
            }
        }

        public void AddRougePackOutfit()
        {
            // Selects catalogue entries matching eight fixed type and name pairs; pairs missing
            // from the catalogue are skipped without any log.
            var outfits = PlayerCustomizationShopItems.Items.Where(x =>
                (x.ItemId.Type == PlayerCustomizationElementType.Cap && x.ItemId.Name == "YodaCapLightGreen") ||
                (x.ItemId.Type == PlayerCustomizationElementType.Hair && x.ItemId.Name == "Snow") ||
                (x.ItemId.Type == PlayerCustomizationElementType.Cloak && x.ItemId.Name == "Beige") ||
                (x.ItemId.Type == PlayerCustomizationElementType.Shirt && x.ItemId.Name == "Gray") ||
                (x.ItemId.Type == PlayerCustomizationElementType.Pants && x.ItemId.Name == "Gray") ||
                (x.ItemId.Type == PlayerCustomizationElementType.Belt && x.ItemId.Name == "Black@BlackBeltWithSilverBuckle") ||
                (x.ItemId.Type == PlayerCustomizationElementType.BeltBuckle && x.ItemId.Name == "Silver@BlackBeltWithSilverBuckle") ||
                (x.ItemId.Type == PlayerCustomizationElementType.Boots && x.ItemId.Name == "Black"));

            // The filter is lazy, so each candidate is checked against the purchase list as
            // updated by earlier ItemBought calls in this loop; a pair listed twice in the
            // catalogue is recorded once.
            foreach (var item in
                     outfits
                         .Where(x =>
                             !PlayerCustomizationState.PurchasedItems.Any(y => y.ItemId.Name == x.ItemId.Name && y.ItemId.Type == x.ItemId.Type)))
            {
                ItemBought(item.ItemId);
            }
        }

        public List<PlayerCustomizationItem> DefaultPlayerCustomizationSettings
        {
            // Returns new items on each read, so a change to a returned item never changes the
            // static defaults.
            get { return _defaultPlayerCustomizationSettings.Select(x => new PlayerCustomizationItem { Type = x.Type, Name = x.Name }).ToList(); }
        }

        /// <summary>
        /// Unlike the defaults, returns the static list itself, so changes made through it affect
        /// every later read.
        /// </summary>
        public List<PlayerCustomizationItem> GhostCustomizationSettings
        {
            get { return _ghostCustomizationSettings; }
        }

        public IDictionary<PlayerCustomizationElementType, string> DefaultPlayerCustomizationSettingsAsDictionaryCopy
        {
            // Builds from the static defaults list directly rather than through the copying
            // property.
            get { return PlayerCustomizationConverter.Convert(_defaultPlayerCustomizationSettings); }
        }
    }
}
