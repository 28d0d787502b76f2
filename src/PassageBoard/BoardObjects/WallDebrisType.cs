/*
 * Wall debris choice: any kind, or only small pieces.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public enum WallDebrisType
    {
        Any,
        Small
    }
}
