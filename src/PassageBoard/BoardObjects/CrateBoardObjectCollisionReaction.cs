/*
 * What a crate does on collision, with None for no reaction.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public enum CrateBoardObjectCollisionReaction
    {
        None,
        Destroy,
        DropIntoHole,
        BeginBurnOut,
    }
}
