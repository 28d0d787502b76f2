/*
 * Exit key pickup that follows the same flow as the coin. When a player enters its trigger while
 * board objects are active, it plays the Collect animation, turns off its collider, plays the
 * exit-key sound and spawns a pooled key effect at the key's spot with z of -1. It is marked
 * collectable in Awake, and it is destroyed 3 seconds after OnCollectAnimationEnd runs.
 */
using Passage.Assets.Scripts.ObjectPooling;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class KeyBoardObjectBehavior : BoardObjectBehavior<BoardObjectDescriptor>, IGroupingPropertiesOwner
    {
        private Animator _animator;
        private KeyBoardObjectAudioBehavior _keyBoardObjectAudioBehavior;

        protected override void Awake()
        {
            base.Awake();
            InitializeGroupingProperties();
        }

        protected override void Start()
        {
            base.Start();

            _animator = GetComponent<Animator>();
            _keyBoardObjectAudioBehavior = GetComponent<KeyBoardObjectAudioBehavior>();
        }

        protected void OnTriggerEnter2D(Collider2D collider)
        {
            if (BoardOperationInfo.Instance.BoardObjectsActivityMode == BoardObjectActivityMode.Inactive)
                return;

            PlayerBoardObjectBehavior playerBoardObjectBehavior =
                collider.gameObject.GetComponent<PlayerBoardObjectBehavior>();

            if (ObjectSafety.IsObject(playerBoardObjectBehavior))
            {
                _animator.SetTrigger("Collect");
                // Turning off the collider stops the same key from being collected twice while its
                // animation plays.
                GetComponent<Collider2D>().enabled = false;
                // Passes true only when CollectedMainKeys already equals MainKeysCount at the
                // moment of entry, for example 3 of 3. This method does not change the count
                // itself.
                _keyBoardObjectAudioBehavior.CollectExitKey(
                    (BoardCollectedItemInfo.Instance.CollectedMainKeys ==
                     BoardCollectedItemInfo.Instance.MainKeysCount));

                Pools.Instance.Get(PoolFeedBehavior.Current.CollectKeyFxPrefab)
                    .Retrieve(fx =>
                    {
                        var _t = Transform.position;
                        fx.transform.position = new Vector3(_t.x, _t.y, -1f);
                    });
            }
        }

        private void OnCollectAnimationEnd()
        {
            DestroyMe(3f);
        }

        #region Overrides of BoardObjectBehavior

        public override string Name
        {
            get { return "key"; }
        }

        public override BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.Key; }
        }

        #endregion

        private void InitializeGroupingProperties()
        {
            GroupingProperties = new GroupingProperties();
            GroupingProperties.Add(new CollectableGroupingProperty());
        }
    }
}
