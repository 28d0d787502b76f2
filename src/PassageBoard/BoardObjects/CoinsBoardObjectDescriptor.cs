/*
 * Builds a coins descriptor from a coins level object, copying the shared placement and flag
 * values plus the coin Value.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

    public class CoinsBoardObjectDescriptor : BoardObjectDescriptor
    {
        public CoinsBoardObjectDescriptor()
        {
        }

        public int Value { get; set; }

        /// <summary>
        /// levelObject must not be null; Value is copied as given, with no range check.
        /// </summary>
        public static CoinsBoardObjectDescriptor Create(CoinsLevelObject levelObject)
        {
            return new CoinsBoardObjectDescriptor()
            {
                Position = levelObject.Position,
                FacingDirection = levelObject.FacingDirection,
                Value = levelObject.Value,
                IsApproved = levelObject.IsApproved,
                IsFree = levelObject.IsFree
            };
        }
    }
}
