using Passage.Assets.Scripts.GameManagment.Enums;

namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Castle improvement item.
    /// </summary>
    public class CastlePropertyItem
    {
        /// <summary>
        /// Do not use this constructor.
        /// </summary>
        /// <remarks>
        /// This constructor is needed for correct deserialization.
        /// </remarks>
        public CastlePropertyItem()
        {
        }
        
        /// <summary>
        /// Castle property type.
        /// </summary>
        [FullSerializer.fsProperty("propertyType")]
        public CastlePropertyType PropertyType { get; set; }

        /// <summary>
        /// Available level upgrades.
        /// </summary>
        [FullSerializer.fsProperty("upgrades")]
        public CastlePropertyItemUpgrade[] Upgrades { get; set; }
    }
}
