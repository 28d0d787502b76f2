/*
 * Kinds of item an offer can contain, numbered zero to three.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public enum OfferItemType
    {
        Coin = 0,
        Gem = 1,
        Board = 2,
        PlayerCustomization = 3
    }
}
