/*
 * Upgradable wallman record with a turn direction and a speed. Equals requires both values and the
 * upgradable base fields to match.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [Serializable]
    public class WallmanLevelObject : UpgradableLevelObject
    {
        public int TurnDirection
        {
            get;
            set;
        }

        public int Speed
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is WallmanLevelObject))
            {
                return false;
            }

            var wallManLevelObject = (WallmanLevelObject)obj;

            return base.Equals(obj)
                   && TurnDirection == wallManLevelObject.TurnDirection
                   && Speed == wallManLevelObject.Speed;
        }

        public override int GetHashCode()
        {
            int baseHashCode = base.GetHashCode();

            // Combines the base hash with both values, so objects that are equal hash alike.
            return new { baseHashCode, TurnDirection, Speed }.GetHashCode();
        }
    }
}
