/*
 * Serializable pairing of a wardrobe inventory group with its tab's icons.
 */
using System;
using Passage.Assets.Scripts.Castle.PlayerCustomization;

namespace Passage.Assets.Scripts.UI.Base
{
    [Serializable]
    public class WardrobeTabConfiguration
    {
        public PlayerCustomizationShopInventoryGroupType InventoryGroupType;
        public TabIcon TabIcon;
    }
}
