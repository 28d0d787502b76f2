/*
 * Moves the source and target transforms of a score effect to the given 2D points and keeps each
 * one's existing z, so depth ordering stays the same.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.Fx
{
    public class CollectScoreFxBehavior : MonoBehaviour
    {
        public Transform Source;
        public Transform Target;

        public void SetPositions(Vector2 source, Vector2 target)
        {
            Source.position = new Vector3(source.x, source.y, Source.position.z);
            Target.position = new Vector3(target.x, target.y, Target.position.z);
        }
    }
}
