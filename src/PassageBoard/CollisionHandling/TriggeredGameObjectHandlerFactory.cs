/*
 * Creates a trigger handler with the given settings; a null filter ends up accepting every
 * entering object.
 */
using System;


namespace Passage.Assets.Scripts.PassageBoard.CollisionHandling
{
    public static class TriggeredGameObjectHandlerFactory
    {
        public static TriggeredGameObjectHandler Create(bool updateOnPositionChangeOnly, Func<ITriggeredGameObject, bool> filter)
        {
            return new TriggeredGameObjectHandler(updateOnPositionChangeOnly, filter);
        }
    }
}
