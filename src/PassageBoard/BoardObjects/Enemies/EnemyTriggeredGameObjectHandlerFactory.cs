using Passage.Assets.Scripts.PassageBoard.CollisionHandling;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Enemies
{
    public static class EnemyTriggeredGameObjectHandlerFactory
    {
        public static TriggeredGameObjectHandler Create()
        {
            return new TriggeredGameObjectHandler
                (
                     hasPrecedenceOverPlayer: false,
                     isReachableFunc: tgo => tgo.AsTypedBoardObject() != null
                );
        }
    }
}
