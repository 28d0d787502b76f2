/*
 * Builds the plain descriptor that places a board object from a level-model object. It copies the
 * position, the facing direction and the IsApproved and IsFree flags. The typed Create overloads
 * for key, magic potion and start point objects each cast to LevelObject and reuse the general
 * overload, so those kinds carry no data beyond these four values.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

    /// <summary>
    /// This is the base class for board object descriptors.
    /// </summary>
    public class BoardObjectDescriptor : IBoardObjectDescriptor
    {
        /// <summary>
        /// Lets the Create methods fill every property through an object initializer.
        /// </summary>
        public BoardObjectDescriptor()
        {
        }

        public BoardObjectDescriptor(Int32Vector2 position, Int32Vector2 facingDirection, bool isApproved, bool isFree)
        {
            this.Position = position;
            this.FacingDirection = facingDirection;
            this.IsApproved = isApproved;
            this.IsFree = isFree;
        }

        public Int32Vector2 Position { get; set; }

        public Int32Vector2 FacingDirection { get; set; }
        
        public bool IsApproved { get; set; }

        public bool IsFree { get; set; }

        public static BoardObjectDescriptor Create(KeyLevelObject levelObject)
        {
            return Create((LevelObject)levelObject);
        }

        public static BoardObjectDescriptor Create(MagicPotionLevelObject levelObject)
        {
            return Create((LevelObject)levelObject);
        }

        public static BoardObjectDescriptor Create(StartPointLevelObject levelObject)
        {
            return Create((LevelObject)levelObject);
        }

        /// <summary>
        /// Copies the four shared values one by one; levelObject must not be null, because its
        /// properties are read directly.
        /// </summary>
        public static BoardObjectDescriptor Create(LevelObject levelObject)
        {
            return new BoardObjectDescriptor()
            {
                Position = levelObject.Position,
                FacingDirection = levelObject.FacingDirection,
                IsApproved = levelObject.IsApproved,
                IsFree = levelObject.IsFree
            };
        }
    }
}
