/*
 * Makes a collider's object stand in for TriggeredGameObject when ColliderGameObjectExtractor
 * resolves colliders.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CollisionHandling
{
    [RequireComponent(typeof(Collider2D))]
    public class CustomTriggeredGameObjectBehavior : MonoBehaviour
    {
        public GameObject TriggeredGameObject;
    }
}
