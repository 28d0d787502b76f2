using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardEditor.UI;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// One board object of the editor's inventory: the server's catalogue entry plus the player's
    /// state (locked, free). Upgrade levels count from 1, a new object's level; Upgrades[level - 1] is
    /// the next upgrade.
    /// </summary>
    public class InventoryBoardObject
    {
        public InventoryBoardObject(BoardObjectInventoryItem item)
        {
            Name = item.Name;
            Type = item.Type;
            Category = item.Category;
            Order = item.Order;
            Price = item.Price;
            LevelAvailable = item.LevelAvailable;
            PrincessLootCategory = item.PrincessLootCategory;
            Probability = item.Probability;
            Upgrades = item.Upgrades;
        }

        public string Name { get; private set; }
        public BoardObjectTypeId Type { get; private set; }
        public BoardObjectCategory Category { get; private set; }
        public int Order { get; private set; }
        public int Price { get; private set; }
        /// <summary>
        /// Number of the campaign level from which the object can be used (1: from the start).
        /// </summary>
        public int LevelAvailable { get; private set; }
        public string PrincessLootCategory { get; private set; }
        public int? Probability { get; private set; }
        public BoardObjectInventoryUpdateItem[] Upgrades { get; private set; }

        /// <summary>
        /// Editor sprites are named after the object.
        /// </summary>
        public string SpriteName
        {
            get { return Name; }
        }

        public bool Locked { get; set; }

        public bool Visible
        {
            get { return !Locked; }
        }

        public bool IsFree { get; set; }

        public int MaxUpgradeLevel()
        {
            return Upgrades == null ? 1 : Upgrades.Length + 1;
        }

        /// <summary>
        /// What the upgrades that raised an object to the given level cost together.
        /// </summary>
        public int GetCurrentUpgradeCost(int level)
        {
            var cost = 0;
            for (var i = 0; Upgrades != null && i < level - 1 && i < Upgrades.Length; i++)
            {
                cost += Upgrades[i].Price;
            }
            return cost;
        }

        public BoardObjectInventoryUpdateItem NextUpgrade(int level)
        {
            if (Upgrades == null || level < 1 || level > Upgrades.Length)
            {
                return null;
            }
            return Upgrades[level - 1];
        }
    }
}
