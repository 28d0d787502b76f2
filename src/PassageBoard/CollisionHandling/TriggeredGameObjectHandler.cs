/*
 * Tracks which game objects are inside a trigger and reports their arrival, movement and departure
 * as Added, Updated and Removed events. Trigger enter and exit callbacks only queue work:
 * ObserveFixedUpdate applies the queued adds and then the queued removes, and
 * ObserveInternalUpdate walks the tracked set and raises Updated. A subscription made in the
 * constructor to the global life-end event removes destroyed objects at once, and Release must be
 * called to undo it. All three events share one EventArgs instance, whose Data is replaced on
 * every raise.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using UnityEngine;


namespace Passage.Assets.Scripts.PassageBoard.CollisionHandling
{
    public class TriggeredGameObjectHandler
    {
        private bool _updateOnPositionChangeOnly;
        private IList<ITriggeredGameObject> _triggeredGameObjectsToAdd = new List<ITriggeredGameObject>();
        private IList<GameObject> _triggeredGameObjectsToRemove = new List<GameObject>();
        private TriggeredGameObjectsCollection _triggeredGameObjects = new TriggeredGameObjectsCollection();
        /// <summary>
        /// Decides which entering objects are tracked at all; a null filter passed to the
        /// constructor becomes one that accepts everything.
        /// </summary>
        private Func<ITriggeredGameObject, bool> _filter;
        /// <summary>
        /// This instance is reused for every raise of every event, so subscribers should read Data
        /// during the call, because the next raise overwrites it.
        /// </summary>
        private EventArgs<ITriggeredGameObject> _triggeredGameObjectEventArgs = new EventArgs<ITriggeredGameObject>();


        public TriggeredGameObjectHandler(bool updateOnPositionChangeOnly, Func<ITriggeredGameObject, bool> filter)
        {
            _updateOnPositionChangeOnly = updateOnPositionChangeOnly;
            _filter = filter ?? (tgo => true);

            GameObjectsLifeCycleEventAggregator.LifeEnded += GameObjectsLifeCycleEventAggregator_LifeEnded;
        }

        /// <summary>
        /// Each read returns a new iterator positioned before the first entry, and it walks the
        /// live list rather than a copy.
        /// </summary>
        public TriggeredGameObjectsIterator TriggeredGameObjects
        {
            get { return new TriggeredGameObjectsIterator(_triggeredGameObjects.List); }
        }

        public event EventHandler<EventArgs<ITriggeredGameObject>> GameObjectAdded;
        public event EventHandler<EventArgs<ITriggeredGameObject>> GameObjectUpdated;
        public event EventHandler<EventArgs<ITriggeredGameObject>> GameObjectRemoved;

        /*
         * This handler have not to be released, but you have to wish a explosion of memory leaks.
         */
        private void GameObjectsLifeCycleEventAggregator_LifeEnded(object sender, LifeEndedEventArgs e)
        {
            RemoveTriggeredObject(e.GameObject);
        }

        public void Release()
        {
            GameObjectsLifeCycleEventAggregator.LifeEnded -= GameObjectsLifeCycleEventAggregator_LifeEnded;
        }

        public void ObserveFixedUpdate()
        {
            // Adds run before removes, so an object that entered and left between two fixed
            // updates is added and then removed in the same pass, raising Added and then Removed.
            var _count = _triggeredGameObjectsToAdd.Count;
            for (var i = 0; i < _count; i++)
            {
                AddTriggeredObject(_triggeredGameObjectsToAdd[i]);
            }
            _triggeredGameObjectsToAdd.Clear();

            _count = _triggeredGameObjectsToRemove.Count;
            for (var i = 0; i < _count; i++)
            {
                RemoveTriggeredObject(_triggeredGameObjectsToRemove[i]);
            }
            _triggeredGameObjectsToRemove.Clear();
        }

        public void ObserveTriggerEnter2D(Collider2D collider)
        {
            var go = ColliderGameObjectExtractor.Extract(collider);

            // The wrapper is built and its start position recorded before filtering, so the filter
            // can inspect its component views.
            var triggeredGO = CreateTriggeredGameObject(go);
            var accepted = _filter(triggeredGO);

            if (accepted)
            {
                _triggeredGameObjectsToAdd.Add(triggeredGO);
            }
        }

        public void ObserveInternalUpdate()
        {
            TriggeredGameObjectsIterator iterator = TriggeredGameObjects;
            while (iterator.MoveNext())
            {
                ITriggeredGameObject triggeredGO = iterator.Current;
                if (triggeredGO.GameObject == null)
                {
                    throw new InvalidOperationException("Triggered game object GameObject is null. Possible reason: Game object has been destoyed but didn't notify about its life end.");
                }

                Vector2 position = triggeredGO.GameObject.transform.position;

                // With the flag off, every tracked object raises Updated on each call. With it on,
                // only objects whose position differs from the one stored at the last report raise
                // it: stored (1, 2) and now (1, 3) raises, while an unchanged (1, 2) stays silent.
                if (_updateOnPositionChangeOnly == false || triggeredGO.OnTriggerPosition != position)
                {
                    triggeredGO.LifeState = TriggeredGameObjectLifeState.Updated;
                    triggeredGO.OnTriggerPosition = position;
                    RaiseGameObjectUpdated(triggeredGO);
                }
            }
        }

        public void ObserveTriggerExit2D(Collider2D collider)
        {
            var go = ColliderGameObjectExtractor.Extract(collider);

            // Exits are queued without applying the filter; objects that were never added are
            // harmless here because RemoveTriggeredObject ignores unknown keys.
            _triggeredGameObjectsToRemove.Add(go);
        }

        public void RemoveAll()
        {
            /*
                * Iterator won't be stable if I use it and change collection.
                */
            var allObjs = new List<TriggeredGameObjectsCollectionEntry>(_triggeredGameObjects.List);
            foreach (TriggeredGameObjectsCollectionEntry entry in allObjs)
            {
                RemoveTriggeredObject(entry.TriggeredGameObject.GameObject);
            }
        }

        protected ITriggeredGameObject CreateTriggeredGameObject(GameObject gameObject)
        {
            TriggeredGameObject triggeredGameObject = new TriggeredGameObject(gameObject);
            triggeredGameObject.OnTriggerPosition = gameObject.transform.position;
            triggeredGameObject.MakeRepresentations();
            return triggeredGameObject;
        }

        protected void AddTriggeredObject(ITriggeredGameObject triggeredGameObject)
        {
            // Repeated enters for an object already tracked are ignored, so Added is raised at
            // most once until that object is removed.
            if (_triggeredGameObjects.ContainsKey(triggeredGameObject.GameObject))
            {
                return;
            }

            _triggeredGameObjects.Add(triggeredGameObject.GameObject, triggeredGameObject);
            triggeredGameObject.LifeState = TriggeredGameObjectLifeState.Added;
            RaiseGameObjectAdded(triggeredGameObject);
        }

        protected void RemoveTriggeredObject(GameObject gameObject)
        {
            ITriggeredGameObject triggeredGO;
            bool found = _triggeredGameObjects.TryGetValue(gameObject, out triggeredGO);

            // Removing an object that is not tracked does nothing and raises no event, so exits,
            // life ends and RemoveAll can overlap.
            if (found == true)
            {
                _triggeredGameObjects.Remove(gameObject);
                triggeredGO.LifeState = TriggeredGameObjectLifeState.Removed;
                RaiseGameObjectRemoved(triggeredGO);
            }
        }

        protected void RaiseGameObjectAdded(ITriggeredGameObject triggeredGameObject)
        {
            _triggeredGameObjectEventArgs.Data = triggeredGameObject;
            EventRaiser.Instance.RaiseEvent(GameObjectAdded, _triggeredGameObjectEventArgs);
        }

        protected void RaiseGameObjectUpdated(ITriggeredGameObject triggeredGameObject)
        {
            _triggeredGameObjectEventArgs.Data = triggeredGameObject;
            EventRaiser.Instance.RaiseEvent(GameObjectUpdated, _triggeredGameObjectEventArgs);
        }

        protected void RaiseGameObjectRemoved(ITriggeredGameObject triggeredGameObject)
        {
            _triggeredGameObjectEventArgs.Data = triggeredGameObject;
            EventRaiser.Instance.RaiseEvent(GameObjectRemoved, _triggeredGameObjectEventArgs);
        }
    }
}
