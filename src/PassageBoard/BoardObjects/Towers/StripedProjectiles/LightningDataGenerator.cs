/*
 * Setup stores a step count and a maximum displacement magnitude in fields. Generate takes its own
 * step count, and its body is empty.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers.StripedProjectiles {
    public class LightningDataGenerator {
        private int _stepCount;
        private float _maxDisplacementMagnitude;

        public LightningDataGenerator() {
        }

        /// <summary>
        /// Replaces both stored values on every call; no checks are made on either value.
        /// </summary>
        public void Setup(int stepCount, float maxDisplacementMagnitude) {
            _stepCount = stepCount;
            _maxDisplacementMagnitude = maxDisplacementMagnitude;
        }

        public void Generate(int stepCount) {
        }
    }
}
