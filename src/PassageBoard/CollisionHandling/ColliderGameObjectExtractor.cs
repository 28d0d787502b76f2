/*
 * Resolves a 2D collider to the game object it should count as. A
 * CustomTriggeredGameObjectBehavior on the collider's object redirects to its TriggeredGameObject,
 * which may be null if it was never assigned; otherwise the collider's own object is returned.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CollisionHandling
{
    public static class ColliderGameObjectExtractor
    {
        public static GameObject Extract(Collider2D collider)
        {
            CustomTriggeredGameObjectBehavior covert = collider.gameObject.GetComponent<CustomTriggeredGameObjectBehavior>();

            if(covert != null)
            {
                return covert.TriggeredGameObject;
            }

            return collider.gameObject;
        }
    }
}
