using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// The items of the board being played and how many of them the player has collected: exit
    /// keys (all of them open the exit), portal keys (each opens its pair of portals), coins and
    /// magic potions (each gives one shuriken). The board builder resets each kind before placing
    /// it, and the creation handlers register the placed keys and potions.
    /// </summary>
    public class BoardCollectedItemInfo
    {
        public static readonly BoardCollectedItemInfo Instance = new BoardCollectedItemInfo();

        private readonly List<IBoardObject> _mainKeys = new List<IBoardObject>();

        private BoardCollectedItemInfo()
        {
            AvailablePortalKeys = new List<PortalKeyBoardObjectBehavior>();
            UncollectedCoins = new List<CoinsLevelObject>();
        }

        public int MainKeysCount
        {
            get { return _mainKeys.Count; }
        }

        public int CollectedMainKeys { get; private set; }

        /// <summary>
        /// The portal keys placed on the board, collected or not.
        /// </summary>
        public List<PortalKeyBoardObjectBehavior> AvailablePortalKeys { get; private set; }

        public int CoinsCount { get; private set; }

        public List<CoinsLevelObject> UncollectedCoins { get; private set; }

        public bool MagicPotionExists { get; private set; }

        /// <summary>
        /// Potions collected and not yet used.
        /// </summary>
        public int MagicPotionCount { get; private set; }

        public void ResetKeys()
        {
            _mainKeys.Clear();
            CollectedMainKeys = 0;
        }

        public void AddKey(IBoardObject key)
        {
            _mainKeys.Add(key);
            BoardStateEventAggregator.Instance.RaiseExitClose();
        }

        /// <summary>
        /// Takes a key off the board (in the editor). Without its last uncollected exit key the exit
        /// opens.
        /// </summary>
        public void RemoveKey(IBoardObject key)
        {
            if (key.TypeId == BoardObjectTypeId.PortalKey)
            {
                AvailablePortalKeys.Remove(key as PortalKeyBoardObjectBehavior);
                return;
            }

            if (_mainKeys.Remove(key) && CollectedMainKeys >= MainKeysCount)
            {
                BoardStateEventAggregator.Instance.RaiseExitOpen();
            }
        }

        public void ResetPortalKeys()
        {
            AvailablePortalKeys.Clear();
        }

        public void AddPortalKey(PortalKeyBoardObjectBehavior portalKey)
        {
            AvailablePortalKeys.Add(portalKey);
        }

        public void ResetCoins(IEnumerable<CoinsLevelObject> coins)
        {
            UncollectedCoins = coins.ToList();
            CoinsCount = UncollectedCoins.Count;
        }

        public void ResetMagicPotion()
        {
            MagicPotionExists = false;
            MagicPotionCount = 0;
        }

        public void AddMagicPotion()
        {
            MagicPotionExists = true;
        }

        public void Collect(IBoardObject boardObject)
        {
            switch (boardObject.TypeId)
            {
                case BoardObjectTypeId.Key:
                    CollectedMainKeys++;
                    BoardStateEventAggregator.Instance.RaiseMainKeyCollected(CollectedMainKeys, MainKeysCount);
                    if (CollectedMainKeys >= MainKeysCount)
                    {
                        BoardStateEventAggregator.Instance.RaiseExitOpen();
                    }
                    break;

                case BoardObjectTypeId.PortalKey:
                    var portalKey = (PortalKeyBoardObjectBehavior)boardObject;
                    BoardStateEventAggregator.Instance.RaisePortalKeyCollected(portalKey.PortalType);
                    BoardStateEventAggregator.Instance.RaisePortalOpen(portalKey.PortalType);
                    break;

                case BoardObjectTypeId.Coins:
                    var position = BW.WorldPositionToBoardPosition(boardObject.Position);
                    UncollectedCoins.RemoveAll(x => x.Position == position);
                    break;

                case BoardObjectTypeId.MagicPotion:
                    CollectMagicPotion();
                    break;
            }
        }

        public void CollectMagicPotion()
        {
            MagicPotionCount++;
            BoardStateEventAggregator.Instance.RaiseBulletCollected();
        }

        public void UseMagicPotion()
        {
            if (MagicPotionCount > 0)
            {
                MagicPotionCount--;
            }

            BoardStateEventAggregator.Instance.RaiseMagicPotionUsed();
        }
    }
}
