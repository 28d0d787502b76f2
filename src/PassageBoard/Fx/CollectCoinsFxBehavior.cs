/*
 * Moves the Target transform to a 2D position while keeping its current z depth.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.Fx
{
    public class CollectCoinsFxBehavior : MonoBehaviour
    {
        public Transform Target;

        public void PositionTarget(Vector2 position)
        {
            Target.position = new Vector3(position.x, position.y, Target.position.z);
        }
    }
}
