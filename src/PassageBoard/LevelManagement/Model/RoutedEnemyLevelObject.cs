/*
 * Upgradable enemy record with a speed and an ordered route of board points. Equals compares the
 * routes point by point, then the base fields and speed. GetHashCode folds the route into a single
 * number, so equal routes held in different arrays give the same hash.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [Serializable]
    public class RoutedEnemyLevelObject : UpgradableLevelObject
    {
        public int Speed
        {
            get;
            set;
        }

        public Int32Vector2[] Route
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is RoutedEnemyLevelObject))
            {
                return false;
            }

            var routedEnemyLevelObject = (RoutedEnemyLevelObject) obj;

            // Two null routes count as equal. A null route never equals an empty one, because only
            // the length check below compares arrays.
            if (Route == null && routedEnemyLevelObject.Route == null)
            {
                return base.Equals(obj)
                       && Speed == routedEnemyLevelObject.Speed;
            }

            if (Route != null && routedEnemyLevelObject.Route == null)
            {
                return false;
            }

            if (Route == null && routedEnemyLevelObject.Route != null)
            {
                return false;
            }

            if (Route.Length != routedEnemyLevelObject.Route.Length)
            {
                return false;
            }

            // Order matters: the same points in another order make the routes unequal.
            for (int i = 0; i < Route.Length; i++)
            {
                if (!Route[i].Equals(routedEnemyLevelObject.Route[i]))
                {
                    return false;
                }
            }

            return base.Equals(obj)
                   && Speed == routedEnemyLevelObject.Speed;
        }

        public override int GetHashCode()
        {
            // The route is hashed element by element, so equal routes held in different arrays
            // hash the same. FacingDirection is left out, as Equals ignores it for routed enemies.
            int routeHashCode = 0;
            if (Route != null)
            {
                foreach (var point in Route)
                {
                    // For a route [a, b] this gives (0 * 31 + hash(a)) * 31 + hash(b). A null
                    // route and an empty route both give 0, which only adds a collision. Guid and
                    // Level are left out of the hash.
                    routeHashCode = unchecked(routeHashCode * 31 + point.GetHashCode());
                }
            }

            return new { BoardObjectType, IsApproved, Position, Speed, routeHashCode }.GetHashCode();
        }
    }
}
