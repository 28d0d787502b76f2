/*
 * Base record for upgradable level objects, adding a string Guid and an integer Level to
 * LevelObject. The subclasses here chain their Equals and GetHashCode through this one.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [Serializable]
    public class UpgradableLevelObject : LevelObject, IUpgradableObject
    {
        public string Guid
        {
            get;
            set;
        }

        public int Level
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is UpgradableLevelObject))
            {
                return false;
            }

            var upgradableLevelObject = (UpgradableLevelObject) obj;

            // String == compares ordinally and treats two null Guids as equal; the anonymous-type
            // hash below also accepts a null Guid.
            return base.Equals(obj)
                   && Guid == upgradableLevelObject.Guid
                   && Level == upgradableLevelObject.Level;
        }

        public override int GetHashCode()
        {
            int baseHashCode = base.GetHashCode();

            return new { baseHashCode, Guid, Level }.GetHashCode();
        }
    }
}
