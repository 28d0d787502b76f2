/*
 * Player customization element types. Each member carries a FullSerializer fsProperty attribute
 * with a lowercase or camelCase name; for example, BeltBuckle has beltBuckle.
 */
using FullSerializer;

namespace Passage.Assets.Scripts.PlayerCustomization
{
    public enum PlayerCustomizationElementType
    {
        [fsProperty("skin")] Skin,
        [fsProperty("hair")] Hair,
        [fsProperty("cap")] Cap,
        [fsProperty("cloak")] Cloak,
        [fsProperty("shirt")] Shirt,
        [fsProperty("pants")] Pants,
        [fsProperty("belt")] Belt,
        [fsProperty("beltBuckle")] BeltBuckle,
        [fsProperty("emblem")] Emblem,
        [fsProperty("boots")] Boots
    }
}
