using System.Collections.Generic;
using Passage.Assets.Scripts.ResourcesLoading;
using UnityEngine;

namespace Passage.Assets.Scripts.Colorization
{
    /// <summary>
    /// Colours of the board's elements by colour scheme, read once from the text asset
    /// "ElementsColorsData" in Resources/ColorsConfiguration: a JSON object of element name, then
    /// scheme name, then part name, giving an HTML colour ("#RRGGBB"). A colour that is not listed
    /// is white, which leaves the material's own colour unchanged.
    /// </summary>
    public static class ElementsColorsDataProvider
    {
        public const string ResourcesPath = "ColorsConfiguration";
        public const string DataName = "ElementsColorsData";

        private static Dictionary<string, Dictionary<string, Dictionary<string, string>>> _data;

        public static Color Get(string elementName, string colorSchemeName, string partName)
        {
            return ColorsData.Get(Data, elementName, colorSchemeName, partName);
        }

        private static Dictionary<string, Dictionary<string, Dictionary<string, string>>> Data
        {
            get
            {
                if (_data == null)
                {
                    _data = ColorsData.Load(ResourcesPath, DataName);
                }

                return _data;
            }
        }
    }

    /// <summary>
    /// Reading and looking up the colour tables shared by the colour providers.
    /// </summary>
    public static class ColorsData
    {
        public static Dictionary<string, Dictionary<string, Dictionary<string, string>>> Load(string resourcesPath, string dataName)
        {
            TextAsset textAsset;
            if (!ResourcesCachedSource<TextAsset>.Instance.GetAll(resourcesPath).TryGetValue(dataName, out textAsset) || textAsset == null)
            {
                return new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            }

            var serializer = new GameManagment.JsonSerializer();
            return serializer.Deserialize<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(textAsset.text)
                   ?? new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
        }

        public static Color Get(Dictionary<string, Dictionary<string, Dictionary<string, string>>> data, string elementName, string colorSchemeName, string partName)
        {
            Dictionary<string, Dictionary<string, string>> schemes;
            Dictionary<string, string> parts;
            string html;

            if (elementName != null && data.TryGetValue(elementName, out schemes)
                && colorSchemeName != null && schemes.TryGetValue(colorSchemeName, out parts)
                && partName != null && parts.TryGetValue(partName, out html))
            {
                return ParseHtml(html);
            }

            return Color.white;
        }

        /// <summary>
        /// "#RRGGBB" or "#RRGGBBAA"; anything else gives white.
        /// </summary>
        public static Color ParseHtml(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return Color.white;
            }

            var hex = html.TrimStart('#');
            uint value;
            if ((hex.Length != 6 && hex.Length != 8)
                || !uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out value))
            {
                return Color.white;
            }

            if (hex.Length == 6)
            {
                value = (value << 8) | 0xFF;
            }

            return new Color(
                ((value >> 24) & 0xFF) / 255f,
                ((value >> 16) & 0xFF) / 255f,
                ((value >> 8) & 0xFF) / 255f,
                (value & 0xFF) / 255f);
        }
    }
}
