using FullSerializer;

namespace Passage.Assets.Scripts.PlayerCustomization
{
    /// <summary>
    /// One piece of the player's outfit: its element type and the name of its sprite or colour
    /// scheme.
    /// </summary>
    public class PlayerCustomizationItem
    {
        public PlayerCustomizationItem()
        {
        }

        [fsProperty("type")]
        public PlayerCustomizationElementType Type { get; set; }

        [fsProperty("name")]
        public string Name { get; set; }
    }
}
