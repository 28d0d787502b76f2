/*
 * Colours a wall-moving trail's particles by turn direction through the start colour of the
 * particle system's main module.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class WallmanTrailFxBehavior : MonoBehaviour
    {
        public Color CwColor;
        public Color CcwColor;

        public ParticleSystem Trail;

        public void SetTurnDirection(int direction)
        {
            var tempModule = Trail.main;
            var tempColor = tempModule.startColor;
            // Any positive direction selects CcwColor. Zero and negatives select CwColor.
            if (direction > 0)
            {
                tempColor.color = CcwColor;
            }
            else
            {
                tempColor.color = CwColor;
            }
            // The module and gradient are structs, so the edited gradient must be assigned back to
            // take effect.
            tempModule.startColor = tempColor;
        }
    }
}
