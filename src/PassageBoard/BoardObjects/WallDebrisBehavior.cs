/*
 * Picks a random sprite for a piece of wall debris. For Any it picks from the small and large
 * sprite arrays, and for Small from the small array only. One index is drawn over the combined
 * range, then mapped to one of the two arrays.
 */
using System;
using Passage.Assets.Scripts.Mathematics;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using UnityEngine;

namespace  Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class WallDebrisBehavior : MonoBehaviour
    {
        public Sprite[] SmallSprites;
        public Sprite[] LargeSprites;
        
        public SpriteRenderer Renderer;

        private WallDebrisType _debrisType;

        public void SetDebrisType(WallDebrisType debrisType)
        {
            _debrisType = debrisType;
            int length;
            // Any other debris type throws NotSupportedException before the renderer is touched.
            switch (_debrisType)
            {
                case WallDebrisType.Any:
                    length = SmallSprites.Length + LargeSprites.Length;
                    break;
                case WallDebrisType.Small:
                    length = SmallSprites.Length;
                    break;
                default:
                    throw new NotSupportedException("Unsupported type of wall debris.");
            }

            // With no sprites in the allowed arrays, length is 0 and the upper bound passed is -1.
            int dice = Math1D.RandomRange(0, length - 1);
            // Indices below the small count select a small sprite, and the rest are offset into
            // the large array. Example: 3 small and 2 large with Any gives length 5, so a dice of
            // 4 selects LargeSprites[1].
            if (dice < SmallSprites.Length)
            {
                Renderer.sprite = SmallSprites[dice];             
            }
            else
            {
                Renderer.sprite = LargeSprites[dice - SmallSprites.Length];             
            }
        }
    }
}
