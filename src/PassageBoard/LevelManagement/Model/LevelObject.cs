namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    /// <summary>
    /// Base of all saved level objects. Subclasses chain to this check, so type and position
    /// always take part in equality.
    /// </summary>
    [System.Serializable]
    public class LevelObject
    {
        #region properties
        public BoardObjectTypeId BoardObjectType { get; set; }
        public bool IsApproved { get; set; }
        public bool IsFree { get; set; }
        public Int32Vector2 Position { get; set; }
        public Int32Vector2 FacingDirection { get; set; }
        #endregion

        /// <summary>
        /// Equality compares BoardObjectType, IsApproved and Position. FacingDirection is also
        /// compared unless obj is a RoutedEnemyLevelObject.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is LevelObject))
                return false;

            LevelObject otherLevelObject = (LevelObject)obj;

            // The FacingDirection exemption checks only the argument's type. So a.Equals(b) can
            // differ from b.Equals(a) when just one of the two is routed.
            return BoardObjectType == otherLevelObject.BoardObjectType && IsApproved == otherLevelObject.IsApproved && Position == otherLevelObject.Position && (obj is RoutedEnemyLevelObject || FacingDirection == otherLevelObject.FacingDirection);
        }

        public override int GetHashCode()
        {
            // The hash includes FacingDirection; RoutedEnemyLevelObject, equal with different
            // facings, hashes without it.
            return new { BoardObjectType, IsApproved, Position, FacingDirection }.GetHashCode();
        }
    }
}
