/*
 * Board object life-event hooks. Creation handlers get a descriptor plus a behavior, and
 * destruction handlers get only the behavior. Both are typed against the board-object base
 * classes.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects;

namespace Passage.Assets.Scripts.PassageBoard.BoardBuilding.LifeEventHandlers
{
    public interface ICreationHandler<TDescriptor, TBehavior>
        where TDescriptor : BoardObjectDescriptor
        where TBehavior : BoardObjectBehavior
    {
        void HandleCreation(TDescriptor descriptor, TBehavior behavior);
    }

    public interface IDestructionHandler<TBehavior>
        where TBehavior : BoardObjectBehavior
    {
        void HandleDestruction(TBehavior behavior);
    }
}
