/*
 * Acts as the barrel's blast: a box collider that is enabled only while the explosion is active.
 * Its grouping properties make it a trap, a wood igniter and an explosion projectile during that
 * window, and a death-damage source equal to the barrel's Level. The parent barrel switches the
 * blast on and off along its timeline.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    using UnityEngine;

    using Passage.Assets.Scripts.ObjectPooling;

    using BoardObjectsGroupingProperties;

    public class BarrelBoardObjectExplosionBehavior : MonoBehaviour, ITypedBoardObject, IGroupingPropertiesOwner, ITransformOwner
    {
        public BoxCollider2D Collider;

        public GameObject ExplosionPrefab;
        public GameObject UpwardExplosionPrefab;

        /// <summary>
        /// The parent assigns this in its Start, and this component's Start reads Level from it, so
        /// the assignment must come first or building the properties fails.
        /// </summary>
        public IUpgradableObject UpgradableBarrelObject;

        private bool _explosionIsActive;

        public BarrelBoardObjectExplosionBehavior()
        {
        }

        private void Start()
        {
            InitializeGroupingProperties();

            Transform = transform;
        }

        private void OnDestroy()
        {
            // Destruction of the blast object is reported as a life end with no reason text.
            GameObjectsLifeCycleEventAggregator.NotifyLifeEnded(gameObject, LifeEndedReason.Destroyed, null);
        }

        public IGroupingProperties GroupingProperties
        {
            get;
            private set;
        }

        public BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.BarrelExplosion; }
        }

        public Transform Transform
        {
            get;
            private set;
        }

        public void ActivateExplosion(bool inHole)
        {
            // In a hole, the collider is resized to one board-object world size before it is
            // enabled. The new size stays in place after deactivation.
            if (inHole)
            {
                Collider.size = BW.Vector2OneMulBoardObjectWorldSize;
            }

            Collider.enabled = true;
            _explosionIsActive = true;

            GameObject prefab = inHole ? UpwardExplosionPrefab : ExplosionPrefab;
            // The pooled visual effect is placed at the blast's world position and is not parented
            // to it.
            Pools.Instance.Get(prefab)
                .Retrieve(fx =>
                          {
                            fx.transform.position = transform.position;
                          });
        }

        public void DeactivateExplosion()
        {
            Collider.enabled = false;
            _explosionIsActive = false;
        }

        private void InitializeGroupingProperties()
        {
            GroupingProperties = new GroupingProperties();

            // The lambdas read _explosionIsActive at query time, so these properties switch with
            // Activate and Deactivate without being rebuilt. The board position is likewise taken
            // from the current transform on each read.
            GroupingProperties.Add(new TrapGroupingProperty(() => _explosionIsActive));
            GroupingProperties.Add(new WoodIgniterGroupingProperty(() => _explosionIsActive));
            GroupingProperties.Add(new ExplosionProjectileGroupingProperty(() => _explosionIsActive, () => BW.WorldPositionToBoardPosition(Transform.position)));
            GroupingProperties.Add(new DeathDamageProviderGroupingProperty(UpgradableBarrelObject.Level));
        }
    }
}
