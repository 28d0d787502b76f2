/*
 * Crate kinds: wooden or steel, each either plain or wheeled.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public enum CrateBoardObjectType
    {
        Wooden,
        WoodenWheeled,
        Steel,
        SteelWheeled,
    }
}
