/*
 * Builds the player descriptor from a player level object. The constructor forwards position,
 * facing and two fixed flags to the base, then sets FacingDirection to Int32Vector2.Down.
 */
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class PlayerBoardObjectDescriptor : BoardObjectDescriptor
    {
        public PlayerBoardObjectDescriptor(Int32Vector2 position, Int32Vector2 facingDirection)
            : base(position, facingDirection, true, false)
        {
            FacingDirection = Int32Vector2.Down;
        }

        public static PlayerBoardObjectDescriptor Create(PlayerLevelObject levelObject)
        {
            return new PlayerBoardObjectDescriptor(levelObject.Position, levelObject.FacingDirection);
        }
    }
}
