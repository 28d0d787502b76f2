/*
 * Exposes a board object's type ID.
 */
namespace Passage.Assets.Scripts.PassageBoard
{
    public interface ITypedBoardObject
    {
        BoardObjectTypeId TypeId { get; }
    }
}
