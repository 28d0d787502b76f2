/*
 * Portal key record whose equality adds PortalType to the base comparison, with a hash built from
 * the base hash and PortalType.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [Serializable]
    public class PortalKeyLevelObject : LevelObject
    {
        public Passage.Assets.Scripts.PassageBoard.BoardObjects.PortalBoardObjectType PortalType
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            // The type check keeps a PortalLevelObject with matching fields unequal to this
            // object.
            if (obj == null || !(obj is PortalKeyLevelObject))
            {
                return false;
            }

            var portalKeyLevelObject = (PortalKeyLevelObject) obj;

            return base.Equals(obj)
                   && PortalType == portalKeyLevelObject.PortalType;
        }

        public override int GetHashCode()
        {
            int baseHashCode = base.GetHashCode();

            return new {baseHashCode, PortalType}.GetHashCode();
        }
    }
}
