/*
 * Builds the sprite layers that draw a player's wardrobe, each paired with a tint color. Sprites
 * come from a lazily loaded static dictionary of everything under Sprites/Castle, keyed as
 * wardrobe-type-name. Element types listed in _colorLayers are drawn as several named layers, each
 * tinted by the colors data provider for that item and layer. Other types use one sprite named
 * after the item, tinted white, which leaves it unchanged.
 */
using System.Collections.Generic;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.CustomizationColors;
using Passage.Assets.Scripts.PlayerCustomization;
using Passage.Assets.Scripts.ResourcesLoading;
using UnityEngine;

namespace Passage.Assets.Scripts.GameManagment.PlayerCustomization
{
    public static class PlayerCustomizationSpriteManager
    {
        private static IDictionary<string, Sprite> _spritesDict;

        private static IDictionary<string, Sprite> SpritesDict
        {
            get
            {
                // Loaded on first access and reused by every later call.
                return _spritesDict ?? (_spritesDict = SpritesSource.GetAll("Sprites/Castle"));
            }
        }

        /// <summary>
        /// The result holds each item's layers in item order; a sprite reached twice would make
        /// Dictionary.Add throw, so no two items or layers may resolve to the same sprite.
        /// </summary>
        public static Dictionary<Sprite, Color> GetWardrobeElementSprites(PlayerCustomizationItem[] customizationItems)
        {
            var dict = new Dictionary<Sprite, Color>();

            for (int i = 0; i < customizationItems.Length; i++)
            {
                var customizationItem = customizationItems[i];

                string[] colorLayers;
                if (_colorLayers.TryGetValue(customizationItem.Type, out colorLayers))
                {
                    for (int j = 0; j < colorLayers.Length; j++)
                    {
                        var colorLayer = colorLayers[j];

                        var sprite = GetSprite(customizationItem.Type, colorLayer);
                        // A missing sprite is logged in GetSprite and skipped here, so the result
                        // can have fewer entries than layers.
                        if (sprite != null)
                        {
                            dict.Add(sprite, PlayerCustomizationColorsDataProvider.Get(customizationItem.Type, customizationItem.Name, colorLayer));
                        }
                    }
                }
                else
                {
                    var sprite = GetSprite(customizationItem.Type, customizationItem.Name);
                    if (sprite != null)
                    {
                        dict.Add(sprite, Color.white);
                    }
                }
            }

            return dict;
        }

        /// <summary>
        /// Layer names per element type; types absent here, such as Belt, use a single sprite named
        /// after the item.
        /// </summary>
        private static IDictionary<PlayerCustomizationElementType, string[]> _colorLayers = new Dictionary<PlayerCustomizationElementType, string[]>
        {
            {PlayerCustomizationElementType.Cloak, new[] {"Base", "Shadow", "LightSoft", "LightStrong", "Contour"}},
            {PlayerCustomizationElementType.Pants, new[] {"Base", "Shadow", "LightStrong", "Contour"}},
            {PlayerCustomizationElementType.Shirt, new[] {"Base", "Shadow", "Contour"}},
            {PlayerCustomizationElementType.Boots, new[] {"Base", "Shadow", "Light", "Contour"}},
            {PlayerCustomizationElementType.Hair, new[] {"Base", "Shadow", "Light", "Contour"}},
            {PlayerCustomizationElementType.Skin, new[] {"Base", "Shadow", "Contour", "Nails"}},
        };

        private static Sprite GetSprite(PlayerCustomizationElementType type, string name)
        {
            if (type == PlayerCustomizationElementType.Belt || type == PlayerCustomizationElementType.BeltBuckle)
            {
                // For belts and buckles, the sprite name is the item name with its '@' suffix
                // removed.
                name = TrimBeltOrBuckleNameToSpriteName(name);
            }

            Sprite temp;
            // Only the type is lower-cased, e.g. Cloak with layer Shadow gives
            // wardrobe-cloak-Shadow.
            var key = string.Format("wardrobe-{0}-{1}", type.ToString().ToLower(), name);
            if (!SpritesDict.TryGetValue(key, out temp))
            {
                // On a miss, TryGetValue leaves temp null, so null is returned after the error is
                // logged.
                Debug.LogError(string.Format("Nie odnaleziono sprite'u o nazwie {0}.", key));
            }
            return temp;
        }

        private static string TrimBeltOrBuckleNameToSpriteName(string name)
        {
            // Keeps the text before the first '@', e.g. brown@gold becomes brown; a name without
            // '@' is unchanged.
            int atIndex = name.IndexOf('@');
            return atIndex >= 0 ? name.Substring(0, atIndex) : name;
        }
    }
}
