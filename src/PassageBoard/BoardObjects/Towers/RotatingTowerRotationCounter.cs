/*
 * Gives the number of distinct facing positions a rotating tower cycles through for a mode: 4 for
 * Single, 2 for Oposite and 1 for All. The animator uses this value as the modulus for direction
 * indices and as part of every sprite name.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers {
    public static class RotatingTowerRotationCounter {
        public static int FullCycleRotationCount(RotatingTowerFireDirectionMode fireDirectionMode) {
            switch (fireDirectionMode) {
            case RotatingTowerFireDirectionMode.Single:
                return 4;
            case RotatingTowerFireDirectionMode.Oposite:
                return 2;
            case RotatingTowerFireDirectionMode.All:
                return 1;
            default:
                // Modes not listed throw, unlike the name formatter, which falls back to Single.
                throw new InvalidOperationException("Fire direction mode is invalid.");
            }
        }
    }
}
