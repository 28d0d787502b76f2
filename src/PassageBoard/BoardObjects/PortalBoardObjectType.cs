/*
 * Portal colors, which distinguish the portal kinds.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public enum PortalBoardObjectType
    {
        Blue,
        Pink,
        Green,
        Violet,
        Black
    }
}
