/*
 * Reports whether a ground-moving solid must drop. This holds when the touched object's grouping
 * properties include a floor hole whose HoleOpen accepts that solid's game object.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.ReactionDetectors
{
    public static class GroundMovingSolidDropIntoHoleDetector
    {
        public static bool NeedsToDropIntoHole
        (
            GameObject groundMovingSolidGameObject, 
            IGroupingProperties triggeredGameObjectGroupingProperties
        )
        {
            return 
                triggeredGameObjectGroupingProperties.Has<FloorHoleGroupingProperty>(fhgp => fhgp.HoleOpen(groundMovingSolidGameObject));
        }
    }
}
