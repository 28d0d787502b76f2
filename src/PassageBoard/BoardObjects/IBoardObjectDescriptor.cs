/*
 * Read-only board object description: approval, grid position, integer facing direction, and
 * whether it is free.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public interface IBoardObjectDescriptor
    {
        bool IsApproved { get; }

        Int32Vector2 Position { get; }

        Int32Vector2 FacingDirection { get; }

        bool IsFree { get; }
    }
}
