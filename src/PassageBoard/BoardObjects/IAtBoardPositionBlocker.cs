/*
 * Reports whether an object blocks a given board cell.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public interface IAtBoardPositionBlocker
    {
        bool BlocksAt(Int32Vector2 boardPosition);
    }
}
