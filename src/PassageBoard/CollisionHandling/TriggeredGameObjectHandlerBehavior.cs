/*
 * Connects a handler to Unity's physics and update callbacks on the object that carries the
 * trigger collider. Setup must be called before the first FixedUpdate or trigger callback, since
 * those use the handler it assigns. Setup also registers with the shared SyncUpdater, whose
 * SyncUpdate calls drive the handler's position checks. Trigger enters and exits are dropped while
 * board objects are inactive, and OnDestroy releases the handler's global subscription and
 * unregisters from the SyncUpdater.
 */
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using UnityEngine;


namespace Passage.Assets.Scripts.PassageBoard.CollisionHandling
{
    public class TriggeredGameObjectHandlerBehavior : MonoBehaviour, ISyncUpdatable
    {
        private Transform _transform;


        public TriggeredGameObjectHandler TriggeredGameObjectHandler { get; private set; }
        
        public Vector2 PositionAtLastFixedUpdate { get; set; }

        private SyncUpdater SyncUpdater { get; set; }


        private void Awake()
        {
            _transform = transform;

            // Fetched in Awake so it is ready for Setup and for OnDestroy.
            SyncUpdater = SyncUpdaterProvider.SyncUpdater;
        }

        private void FixedUpdate()
        {
            TriggeredGameObjectHandler.ObserveFixedUpdate();
            // Recorded after the queued adds and removes have been applied.
            PositionAtLastFixedUpdate = _transform.position;
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (BoardOperationInfo.Instance.BoardObjectsActivityMode == BoardObjectActivityMode.Inactive)
            {
                return;
            }

            TriggeredGameObjectHandler.ObserveTriggerEnter2D(collider);
        }

        private void OnTriggerExit2D(Collider2D collider)
        {
            if (BoardOperationInfo.Instance.BoardObjectsActivityMode == BoardObjectActivityMode.Inactive)
            {
                return;
            }

            TriggeredGameObjectHandler.ObserveTriggerExit2D(collider);
        }

        private void OnDestroy()
        {
            TriggeredGameObjectHandler.Release();
            if (SyncUpdater != null) SyncUpdater.Unregister(this);
        }

        public void Setup(TriggeredGameObjectHandler triggeredGameObjectHandler)
        {
            Setup(triggeredGameObjectHandler, null);
        }

        public void Setup(TriggeredGameObjectHandler triggeredGameObjectHandler, float? deltaTime)
        {
            TriggeredGameObjectHandler = triggeredGameObjectHandler;

            // A given deltaTime goes to the SyncUpdater overload that takes a time value; null
            // uses the plain registration.
            if (deltaTime != null)
            {
                SyncUpdater.Register(this, deltaTime.Value);
            }
            else
            {
                SyncUpdater.Register(this);
            }
        }

        /*
         * Removes all triggered game objects while TGO is attached to the GameObject.
         */
        public void RemoveAllTriggeredGameObjects()
        {
            TriggeredGameObjectHandler.RemoveAll();
        }

        public void SyncUpdate(SyncUpdateInfo syncUpdateInfo)
        {
            TriggeredGameObjectHandler.ObserveInternalUpdate();
        }
    }
}
