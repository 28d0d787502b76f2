/*
 * Creates the enemy collision handler, which updates on every call, not only on position changes,
 * and accepts only objects that resolve to a typed board object.
 */
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Enemies
{
    public static class EnemyTriggeredGameObjectHandlerFactory
    {
        public static TriggeredGameObjectHandler Create()
        {
            return new TriggeredGameObjectHandler
                (
                     updateOnPositionChangeOnly: false,
                     filter: tgo => tgo.AsTypedBoardObject() != null
                );
        }
    }
}
