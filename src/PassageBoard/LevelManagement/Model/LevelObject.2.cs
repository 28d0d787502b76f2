using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    /// <summary>
    /// Base of all saved level objects. Equality is by value over object type and position.
    /// </summary>
    [Serializable]
    public class LevelObject
    {
        public OrientedObjectType BoardObjectType
        {
            get;
            set;
        }

        public Int32Vector2 Position
        {
            get;
            set;
        }
        
        /// <summary>
        /// Subclasses chain to this check, so type and position always take part in equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is LevelObject))
            {
                return false;
            }

            var levelObject = (LevelObject) obj;

            return BoardObjectType == levelObject.BoardObjectType
                   && Position == levelObject.Position;
        }

        /// <summary>
        /// Hashes the same two fields that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return new
                   {
                       BoardObjectType, Position
                   }.GetHashCode();
        }
    }
}
