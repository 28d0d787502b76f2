/*
 * Object seen by collision triggers. It carries a settable life state and trigger position and
 * exposes its GameObject. Its As* accessors return it as a typed board object, board object,
 * grouping-properties owner, blocker or killer.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects;

using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CollisionHandling
{
    public interface ITriggeredGameObject
    {
        TriggeredGameObjectLifeState LifeState { get; set; }

        GameObject GameObject { get; }

        Vector2 OnTriggerPosition { get; set; }

        ITypedBoardObject AsTypedBoardObject();

        IBoardObject AsBoardObject();

        IGroupingPropertiesOwner AsGroupingPropertiesOwner();

        IAtBoardPositionBlocker AsAtBoardPositionBlocker();

        IAtBoardPositionKiller AsAtBoardPositionKiller();
    }
}
