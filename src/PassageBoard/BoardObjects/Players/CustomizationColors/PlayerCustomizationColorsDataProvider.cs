using System.Collections.Generic;
using Passage.Assets.Scripts.Colorization;
using Passage.Assets.Scripts.PlayerCustomization;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.CustomizationColors
{
    /// <summary>
    /// Colours of the player's customisation elements by colour scheme, read once from the text
    /// asset "PlayerCustomizationColorsData" in Resources/ColorsConfiguration (element type name,
    /// then scheme name, then colour name, giving an HTML colour). A colour that is not listed is
    /// white.
    /// </summary>
    public static class PlayerCustomizationColorsDataProvider
    {
        public const string DataName = "PlayerCustomizationColorsData";

        private static Dictionary<string, Dictionary<string, Dictionary<string, string>>> _data;

        public static Color Get(PlayerCustomizationElementType elementType, string colorSchemeName, string colorName)
        {
            if (_data == null)
            {
                _data = ColorsData.Load(ElementsColorsDataProvider.ResourcesPath, DataName);
            }

            return ColorsData.Get(_data, elementType.ToString(), colorSchemeName, colorName);
        }
    }
}
