/*
 * Scales a shockwave's strength by the player's distance from its origin, using a piecewise linear
 * falloff. The strength stays full within 13% of the range, drops to half at 21% and reaches zero
 * at the full range. The distance is measured from the player's current position.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Modules
{
    public class ShockwaveStrengthDistribution
    {
    #region Internals
        private const float OneThresholdRatio = 0.13f;
        private const float HalfThresholdRatio = 0.21f;
        private const float ZeroThresholdRatio = 1.0f;
    #endregion

        public float Calculate(Shockwave shockwave, Vector2 targetPosition)
        {
            float oneThreshold  = OneThresholdRatio  * shockwave.Range;
            float halfThreshold = HalfThresholdRatio * shockwave.Range;
            float zeroThreshold = ZeroThresholdRatio * shockwave.Range;

            Vector2 shakerPosition = PlayerBoardObjectBehavior.Current.Transform.position;
            Vector2 ownerPosition  = shockwave.Origin;

            float dist = (shakerPosition - ownerPosition).magnitude;

            float ratio;

            // Example: a range of 10 gives thresholds of 1.3, 2.1 and 10. A distance of 1.7 falls
            // in the middle band and gives 1 - 0.5 * 0.4 / 0.8 = 0.75. A range of 0 makes every
            // threshold 0, so the ratio is 0.
            if (dist < oneThreshold)
            {
                //[0, oneThreshold]
                ratio = 1;
            }
            else if (dist < halfThreshold)
            {
                //[oneThreshold, halfThreshold] 
                ratio = 1 - 0.50f * (dist - oneThreshold) / (halfThreshold - oneThreshold);
            }
            else if (dist < zeroThreshold)
            {
                //[halfThreshold, zeroThreshold]
                ratio = 0.5f - 0.50f * (dist - halfThreshold) / (zeroThreshold - halfThreshold);
            }
            else
            {
                ratio = 0;
            }

            return shockwave.Strength * ratio;
        }
    }
}
