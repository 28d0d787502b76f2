/*
 * Rectangular button styles. COUNT equals the number of styles, which is five.
 */
namespace Passage.Assets.Scripts.UI
{
    public enum ButtonStyle
    {
        RectGreen,
        RectOrange,
        RectGrey,
        RectBlue,
        RectBlack,

        COUNT,
    }
}
