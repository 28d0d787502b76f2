/*
 * Reports whether an object kills at a given board cell.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public interface IAtBoardPositionKiller
    {
        bool KillsAt(Int32Vector2 boardPosition);
    }
}
