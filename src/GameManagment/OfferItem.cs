/*
 * Abstract base for items in an offer; subclasses supply the item type.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public abstract class OfferItem
    {
        public abstract OfferItemType Type { get; }

        public string Name { get; private set; }
    }
}
