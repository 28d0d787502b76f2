/*
 * Reports whether a wooden solid catches fire from a touched object. The checked object is kept in
 * a static field so the Ignites predicate can reach it.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.ReactionDetectors
{
    public static class WoodenSolidIgnitionDetector
    {
        private static GameObject _checkedGameObject;
        
        public static bool NeedsToIgnite
        (
            GameObject gameObject, 
            Vector2 position, 
            bool inHole, 
            IGroupingProperties groupingProperties,
            Vector2 triggeredGameObjectPosition
        )
        {
            _checkedGameObject = gameObject;
            // In a hole, both positions must give the same result from
            // BW.WorldPositionToBoardPosition. After that, ignition needs either an active
            // explosion, or an open floor hole together with an igniter that accepts the object.
            if (inHole)
            {
                if (BW.WorldPositionToBoardPosition(position) != BW.WorldPositionToBoardPosition(triggeredGameObjectPosition))
                {
                    return false;
                }

                return
                    groupingProperties.Has<ExplosionProjectileGroupingProperty>(IsActive)
                    ||
                    (
                        groupingProperties.Has<FloorHoleGroupingProperty>((tgp) => tgp.HoleOpen(gameObject))
                        && groupingProperties.Has<WoodIgniterGroupingProperty>(Ignites)
                    );
            }
            else
            {
                // Outside a hole, any igniter that accepts the object is enough.
                return groupingProperties.Has<WoodIgniterGroupingProperty>(Ignites);
            }
        }

        private static bool IsActive(ExplosionProjectileGroupingProperty epgp)
        {
            return epgp.IsActive;
        }
        
        private static bool Ignites(WoodIgniterGroupingProperty wigp)
        {
            return wigp.Ignites(_checkedGameObject);
        }
    }
}
