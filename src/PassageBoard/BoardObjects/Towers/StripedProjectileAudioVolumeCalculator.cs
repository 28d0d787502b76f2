/*
 * Turns the listener's distance from a projectile line into a volume between 0 and 1 that falls
 * linearly with distance. The segment overload measures the shortest distance from the listener to
 * the segment and then uses the distance overload.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers {
    public static class StripedProjectileAudioVolumeCalculator {
        #region Constants

        /// <summary>
        /// Distance at which the volume reaches 0 and stays there.
        /// </summary>
        private const float Range = 10.24f;

        #endregion

        #region Public Methods

        public static float ConvertToVolume(Vector2 lineBeginPosition, Vector2 lineEndPosition,
                                            Vector2 listenerPosition) {
            var distanceFromListener = BW.DistanceSegmentPoint(lineBeginPosition, lineEndPosition,
                                                               listenerPosition);

            return ConvertToVolume(distanceFromListener);
        }

        public static float ConvertToVolume(float distanceFromListener) {
            // Example: distance 5.12 gives 1 - 0.5 = 0.5, distance 0 gives 1, and anything at or
            // past 10.24 gives 0. Clamping also keeps negative input at 1.
            return 1f - Mathf.Clamp01(distanceFromListener/Range);
        }

        #endregion
    }
}
