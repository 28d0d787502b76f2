/*
 * Reports whether a wooden solid that is not in a hole is crushed by any wood crusher among the
 * touched object's grouping properties.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.ReactionDetectors
{
    public static class WoodenSolidCrushDetector
    {
        private static GameObject _checkedGameObject;
        
        public static bool NeedsToCrush(GameObject gameObject, bool inHole, IGroupingProperties groupingProperties)
        {
            // Stored so the static Crushes predicate can see the object being checked.
            _checkedGameObject = gameObject;
            return !inHole && groupingProperties.Has<WoodCrusherGroupingProperty>(Crushes);
        }

        private static bool Crushes(WoodCrusherGroupingProperty wcgp)
        {
            return wcgp.Crushes(_checkedGameObject);
        }
    }
}
