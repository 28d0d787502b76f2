/*
 * Player customization shop: Initialize receives the shop items, and the load flag, item catalog
 * and customization state are exposed as properties. Current, default and ghost lists of
 * PlayerCustomizationItem are kept side by side, and bought, changed and taken-off items are
 * reported through their own methods. OnPlayerCustomizationChanged notifies listeners, and
 * display-info settings can be reset or replaced.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.PlayerCustomization;
using Passage.Assets.Scripts.PlayerCustomization;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IPlayerCustomizationShopManager
    {
        event EventHandler<System.EventArgs> OnPlayerCustomizationChanged;
        bool IsPlayerCustomizationShopLoaded { get; }
        void Initialize(PlayerCustomizationShopItem[] playerCustomizationShopItems);
        
        PlayerCustomizationShopItems PlayerCustomizationShopItems { get; }
        PlayerCustomizationState PlayerCustomizationState { get; }

        /// <summary>
        /// Three separate settings lists: current, default and ghost.
        /// </summary>
        List<PlayerCustomizationItem> CurrentCustomizationSettings { get; }
        List<PlayerCustomizationItem> DefaultPlayerCustomizationSettings { get; }
        List<PlayerCustomizationItem> GhostCustomizationSettings { get; }
        void ResetPlayerCustomizationDisplayInfoSettings();
        /// <summary>
        /// Accepts any sequence of selected items, not only a list.
        /// </summary>
        void SetPlayerCustomizationDisplayInfoSettings(IEnumerable<PlayerCustomizationItem> playerCustomizationSelectedItems);
        void ItemBought(PlayerCustomizationItem selectedWardrobeItem);

        /// <summary>
        /// ItemBought and ItemChanged take a whole item, while ItemOff takes only an element type.
        /// </summary>
        void ItemChanged(PlayerCustomizationItem selectedWardrobeItem);
        void ItemOff(PlayerCustomizationElementType itemType);

        void AddRougePackOutfit();
        /// <summary>
        /// Grants an item identified by element type and name, without needing an item object.
        /// </summary>
        void GiveShopItem(PlayerCustomizationElementType type, string name);
        /// <summary>
        /// Maps each element type to a single name string.
        /// </summary>
        IDictionary<PlayerCustomizationElementType, string> DefaultPlayerCustomizationSettingsAsDictionaryCopy { get; }
    }
}
