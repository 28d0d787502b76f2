/*
 * Defers a creature's death from the request to the next Update: RequestDeath only records a flag
 * and the death type, and Die then runs the teardown once, guarded by IsAlive. The teardown leaves
 * debris unless the creature dropped into a hole, reports the end of life, disables its child
 * collider, clears grouping, destroys the board object, stops movement, plays the death display
 * and unregisters the creature from the sync updater.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Enemies
{
    public class CreatureLifeManager
    {
        private readonly ICreatureLifeManagable _creature;
        private readonly CreatureBoardObjectDisplayBehavior _creatureBoardObjectDisplayBehavior;
        private readonly GameObject _debrisPrefab;

        public CreatureLifeManager(ICreatureLifeManagable creature,
                                   CreatureBoardObjectDisplayBehavior creatureBoardObjectDisplayBehavior,
                                   GameObject debrisPrefab)
        {
            _creature = creature;
            _creatureBoardObjectDisplayBehavior = creatureBoardObjectDisplayBehavior;
            _debrisPrefab = debrisPrefab;

            IsAlive = true;
            DeathRequested = false;
        }

        public bool IsAlive { get; private set; }
        private bool DeathRequested { get; set; }
        private DeathType RequestedDeathType { get; set; }

        /// <summary>
        /// A second request before the next Update overwrites the death type, so the last request
        /// wins.
        /// </summary>
        public void RequestDeath(DeathType deathType)
        {
            DeathRequested = true;
            RequestedDeathType = deathType;
        }

        public void Update()
        {
            // DeathRequested is never reset, so every later Update calls Die again and returns at
            // the IsAlive check.
            if (DeathRequested)
            {
                Die();
            }
        }

        private void Die()
        {
            if (!IsAlive)
            {
                return;
            }

            IsAlive = false;

            if (RequestedDeathType != DeathType.DropIntoHole)
            {
                DebrisBehavior.Put(_debrisPrefab, _creature.Transform, _creature.TypeId);
            }

            GameObjectsLifeCycleEventAggregator.NotifyLifeEnded(_creature.Behavior.gameObject, LifeEndedReason.Died,
                                                                string.Format("Creature {0} died.",
                                                                              _creature.Behavior.gameObject.name));

            _creature.Behavior.GetComponentInChildren<Collider2D>().enabled = false;

            _creature.GroupingProperties.Clear();
            _creature.DestroyBoardObject(3);
            _creature.Behavior.GetComponent<MovingBoardObjectBehavior>().DisableMovingState();

            _creatureBoardObjectDisplayBehavior.ShowDeath(DeathType.Default);
            _creature.SyncUpdater.Unregister(_creature);
        }
    }
}
