/*
 * Builds a layered icon by placing each sprite from the sprite manager onto the next Image in
 * ImageLayers, tinted with its paired color and sized to the sprite's rect. Every layer is
 * disabled first, so layers left unused stay hidden.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.PlayerCustomization;
using Passage.Assets.Scripts.PlayerCustomization;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Castle.UI.Wardrobe
{
    public class WardrobeElementIconBehavior : MonoBehaviour
    {
        public Image[] ImageLayers;

        public void SetImageLayers(PlayerCustomizationItem[] playerCustomizationItems)
        {
            foreach (var image in ImageLayers)
            {
                image.enabled = false;
            }

            Dictionary<Sprite, Color> sprites = PlayerCustomizationSpriteManager.GetWardrobeElementSprites(playerCustomizationItems);

            int i = 0;
            foreach (var element in sprites)
            {
                RectTransform rectTransform = ImageLayers[i].GetComponent<RectTransform>();
                rectTransform.sizeDelta = element.Key.rect.size;

                // Matching is against the lowercased enum name. Only matching layers get this
                // pivot; other layers keep whatever pivot they already had.
                if (element.Key.name.Contains(PlayerCustomizationElementType.BeltBuckle.ToString().ToLower()))
                {
                    rectTransform.pivot = new Vector2(0.7f, 1.15f);
                }

                ImageLayers[i].sprite = element.Key;
                ImageLayers[i].color = element.Value;
                ImageLayers[i].enabled = true;
                i++;
            }
        }
    }
}
