using System.Collections.Generic;

namespace Passage.Assets.Scripts.PlayerCustomization
{
    /// <summary>
    /// Turns an outfit given as items into a dictionary by element type and back. A later item of
    /// a type already seen replaces the earlier one.
    /// </summary>
    public static class PlayerCustomizationConverter
    {
        public static IDictionary<PlayerCustomizationElementType, string> Convert(IEnumerable<PlayerCustomizationItem> items)
        {
            var settings = new Dictionary<PlayerCustomizationElementType, string>();
            if (items == null)
            {
                return settings;
            }
            foreach (var item in items)
            {
                settings[item.Type] = item.Name;
            }
            return settings;
        }

        public static PlayerCustomizationItem[] Convert(IDictionary<PlayerCustomizationElementType, string> settings)
        {
            if (settings == null)
            {
                return new PlayerCustomizationItem[0];
            }
            var items = new List<PlayerCustomizationItem>();
            foreach (var setting in settings)
            {
                items.Add(new PlayerCustomizationItem { Type = setting.Key, Name = setting.Value });
            }
            return items.ToArray();
        }
    }
}
