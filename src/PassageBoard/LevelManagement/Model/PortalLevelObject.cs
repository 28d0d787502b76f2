/*
 * Portal record whose equality adds PortalType to the base comparison, with a hash combining the
 * base hash and PortalType.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [Serializable]
    public class PortalLevelObject : LevelObject
    {
        public Passage.Assets.Scripts.PassageBoard.BoardObjects.PortalBoardObjectType PortalType
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            // A PortalKeyLevelObject never equals this type, even with the same PortalType.
            if (obj == null || !(obj is PortalLevelObject))
            {
                return false;
            }

            var portalLevelObject = (PortalLevelObject) obj;

            return base.Equals(obj)
                   && PortalType == portalLevelObject.PortalType;
        }

        public override int GetHashCode()
        {
            int baseHashCode = base.GetHashCode();

            return new {baseHashCode, PortalType}.GetHashCode();
        }
    }
}
