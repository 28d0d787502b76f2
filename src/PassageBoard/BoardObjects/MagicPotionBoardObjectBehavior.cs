/*
 * A collectable board object: when a player's collider enters its trigger while board objects are
 * active, it starts the "Collect" animation, turns off its own collider, plays the collect sound
 * and places a pooled effect at its position. Its grouping properties mark it as collectable and
 * are built in Awake.
 */
using Passage.Assets.Scripts.ObjectPooling;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Items;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class MagicPotionBoardObjectBehavior : BoardObjectBehavior<BoardObjectDescriptor>,
                                                  IGroupingPropertiesOwner
    {
        private Animator _animator;
        private MagicPotionBoardObjectAudioBehavior _audioBehavior;

        protected override void Awake()
        {
            base.Awake();

            InitializeGroupingProperties();
        }

        protected override void Start()
        {
            base.Start();

            _animator = GetComponent<Animator>();
            _audioBehavior = GetComponent<MagicPotionBoardObjectAudioBehavior>();
        }

        /// <summary>
        /// Does nothing while BoardOperationInfo reports the Inactive mode, and only colliders that
        /// carry PlayerBoardObjectBehavior count as a collection.
        /// </summary>
        protected void OnTriggerEnter2D(Collider2D collider)
        {
            if (BoardOperationInfo.Instance.BoardObjectsActivityMode == BoardObjectActivityMode.Inactive)
            {
                return;
            }

            PlayerBoardObjectBehavior player = collider.gameObject.GetComponent<PlayerBoardObjectBehavior>();

            if (player != null)
            {
                _animator.SetTrigger("Collect");

                // Turning the collider off means later contacts raise no new trigger, so the
                // collection runs once.
                GetComponent<Collider2D>().enabled = false;

                _audioBehavior.Collect();

                Pools.Instance.Get(PoolFeedBehavior.Current.CollectShurikenFxPrefab).Retrieve(fx =>
                {
                    Vector3 targetPosition = this.Transform.position;
                    // The effect takes the potion's x and y but a fixed z of -1 rather than the
                    // potion's own z.
                    fx.transform.position = new Vector3(targetPosition.x, targetPosition.y, -1);
                });
            }
        }

        private void OnCollectAnimationEnd()
        {
            DestroyMe(3f);
        }

        public override string Name
        {
            get { return "magic_potion"; }
        }

        public override BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.MagicPotion; }
        }

        private void InitializeGroupingProperties()
        {
            this.GroupingProperties = new GroupingProperties();

            this.GroupingProperties.Add<BoardObjectsGroupingProperties.CollectableGroupingProperty>(
                new BoardObjectsGroupingProperties.CollectableGroupingProperty());
        }
    }
}
