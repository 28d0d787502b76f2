/*
 * Coin pickup on the board. When a player's collider enters its trigger while board objects are
 * active, it plays the Collect animation and sound and turns off its own collider. It also spawns
 * a pooled collect-money effect that flies toward the HUD money indicator. When
 * OnCollectAnimationEnd runs, the object is destroyed after a 3-second delay. Awake marks it
 * collectable in its grouping properties, and InitializeAfterInstantiate copies its coin Value
 * from the descriptor.
 */
using Passage.Assets.Scripts.ObjectPooling;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.Fx;
using Passage.Assets.Scripts.UI.Hud;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class CoinsBoardObjectBehavior : BoardObjectBehavior<CoinsBoardObjectDescriptor>, IGroupingPropertiesOwner
    {
        /// <summary>
        /// Coin amount, copied from the descriptor in InitializeAfterInstantiate.
        /// </summary>
        public int Value;

        private Animator _animator;
        private CoinsBoardObjectAudioBehavior _coinsBoardObjectAudioBehavior;

        /// <summary>
        /// Grouping properties are built in Awake rather than Start, so other objects can already
        /// see the coin as collectable before its own Start runs.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            InitializeGroupingProperties();
        }

        protected override void Start()
        {
            base.Start();
            _animator = GetComponent<Animator>();
            _coinsBoardObjectAudioBehavior = GetComponent<CoinsBoardObjectAudioBehavior>();
        }

        /// <summary>
        /// Contacts are ignored while board objects are inactive, and colliders without a
        /// PlayerBoardObjectBehavior are ignored too.
        /// </summary>
        protected void OnTriggerEnter2D(Collider2D collider)
        {
            if (BoardOperationInfo.Instance.BoardObjectsActivityMode == BoardObjectActivityMode.Inactive)
                return;

            PlayerBoardObjectBehavior playerBoardObjectBehavior =
                collider.gameObject.GetComponent<PlayerBoardObjectBehavior>();

            if (ObjectSafety.IsObject(playerBoardObjectBehavior))
            {
                _animator.SetTrigger("Collect");
                // Turning off the collider stops further trigger entries from collecting the same
                // coin again while its animation plays.
                GetComponent<Collider2D>().enabled = false;
                _coinsBoardObjectAudioBehavior.Collect();

                Pools.Instance.Get(PoolFeedBehavior.Current.CollectMoneyFxPrefab)
                    .Retrieve(
                        fx =>
                        {
                            // The effect keeps the coin's x and y and gets z of -1.
                            var _t = Transform.position;
                            fx.transform.position = new Vector3(_t.x, _t.y, -1f);

                            CollectCoinsFxBehavior collectCoinsBehaviour =
                                fx.GetComponent<CollectCoinsFxBehavior>();

                            // With no money indicator present, the effect targets a point offset
                            // from the coin. For example, a coin at (5, 3) sends the effect toward
                            // (3, 7).
                            if (ObjectSafety.IsObject(CollectedMoneyIndicatorBehavior.Current))
                            {
                                collectCoinsBehaviour
                                    .PositionTarget(
                                        CollectedMoneyIndicatorBehavior.Current.FillBar.transform
                                            .position);
                            }
                            else
                            {
                                collectCoinsBehaviour.PositionTarget(new Vector2(_t.x - 2f, _t.y + 4f));
                            }
                        }
                    );
            }
        }

        private void OnCollectAnimationEnd()
        {
            DestroyMe(3f);
        }

        #region Overrides of BoardObjectBehavior

        public override string Name
        {
            get { return "coins"; }
        }

        public override BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.Coins; }
        }

        #endregion

        #region Overrides of BoardObjectBehavior<CoinsBoardObjectDescriptor>

        public override void InitializeAfterInstantiate(CoinsBoardObjectDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);

            Value = initializationData.Value;
        }

        #endregion

        private void InitializeGroupingProperties()
        {
            GroupingProperties = new GroupingProperties();
            GroupingProperties.Add(new CollectableGroupingProperty());
        }
    }
}
