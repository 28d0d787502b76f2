/*
 * The two currencies a customization price can be given in.
 */
namespace Passage.Assets.Scripts.GameManagment.Enums
{
    public enum CustomizationPriceType
    {
        SoftCoin = 0,
        HardCoin = 1
    }
}
