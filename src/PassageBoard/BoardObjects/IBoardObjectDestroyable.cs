/*
 * Destroys a board object, either at once or after a delay.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public interface IBoardObjectDestroyable
    {
        void DestroyBoardObject();

        void DestroyBoardObject(float delay);
    }
}
