/*
 * Adds a suffix to a tower's base name by fire direction mode: nothing for Single, "2" for Oposite
 * and "4" for All, so "Tower" in All mode becomes "Tower4".
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers {
    public static class RotatingTowerNameFormatter {
        public static string Format(string baseName, RotatingTowerFireDirectionMode rotatingTowerFireDirectionMode) {
            return string.Format("{0}{1}",
                                 baseName,
                                 NameSuffix(rotatingTowerFireDirectionMode));
        }

        #region Auxiliary Methods

        private static string NameSuffix(RotatingTowerFireDirectionMode rotatingTowerFireDirectionMode) {
            switch (rotatingTowerFireDirectionMode) {
            // Modes not listed fall through to the Single case and get no suffix, so this method
            // never throws.
            default:
            case RotatingTowerFireDirectionMode.Single:
                return string.Empty;
            case RotatingTowerFireDirectionMode.Oposite:
                return "2";
            case RotatingTowerFireDirectionMode.All:
                return "4";
            }
        }

        #endregion

    }
}
