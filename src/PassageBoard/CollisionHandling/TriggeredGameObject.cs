/*
 * Wraps a GameObject that entered a trigger and caches its board-related component interfaces, so
 * callers can query them without repeated GetComponent calls. MakeRepresentations must run before
 * the As... accessors are used, because until then each one returns null. The handler also stores
 * the wrapper's life state and its last reported position here, and uses that position to decide
 * when to report an update.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using UnityEngine;


namespace Passage.Assets.Scripts.PassageBoard.CollisionHandling
{
    public class TriggeredGameObject : ITriggeredGameObject
    {
        private IBoardObject _asBoardObject;
        private ITypedBoardObject _asTypedBoardObject;
        private IGroupingPropertiesOwner _asGroupingPropertiesOwner;
        private IAtBoardPositionBlocker _asAtBoardPositionBlocker;
        private IAtBoardPositionKiller _asAtBoardPositionKiller;


        public TriggeredGameObject(GameObject gameObject)
        {
            GameObject = gameObject;
        }

        public TriggeredGameObjectLifeState LifeState { get; set; }

        public GameObject GameObject { get; private set; }

        public Vector2 OnTriggerPosition { get; set; }

        public IBoardObject AsBoardObject()
        {
            return _asBoardObject;
        }

        public ITypedBoardObject AsTypedBoardObject()
        {
            return _asTypedBoardObject;
        }

        public IGroupingPropertiesOwner AsGroupingPropertiesOwner()
        {
            return _asGroupingPropertiesOwner;
        }

        public IAtBoardPositionBlocker AsAtBoardPositionBlocker()
        {
            return _asAtBoardPositionBlocker;
        }

        public IAtBoardPositionKiller AsAtBoardPositionKiller()
        {
            return _asAtBoardPositionKiller;
        }

        public void MakeRepresentations()
        {
            _asBoardObject = GameObject.GetComponent<IBoardObject>();

            // When an IBoardObject component exists, it also serves as the typed and grouping
            // views, and only otherwise are those looked up separately; the blocker and killer
            // views below are always looked up on their own.
            _asTypedBoardObject = _asBoardObject ?? GameObject.GetComponent<ITypedBoardObject>();
            _asGroupingPropertiesOwner = _asBoardObject ?? GameObject.GetComponent<IGroupingPropertiesOwner>();

            _asAtBoardPositionBlocker = GameObject.GetComponent<IAtBoardPositionBlocker>();
            _asAtBoardPositionKiller = GameObject.GetComponent<IAtBoardPositionKiller>();
        }
    }
}
