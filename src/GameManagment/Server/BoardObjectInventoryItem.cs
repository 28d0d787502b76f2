using System;

namespace Passage.Assets.Scripts.GameManagment.Server
{
    using PassageBoard;
    using PassageBoard.BoardEditor.UI;

    /// <summary>
    /// Board object inventory item.
    /// </summary>
	public class BoardObjectInventoryItem
	{
        /// <summary>
        /// Do not use this constructor.
        /// </summary>
        /// <remarks>
        /// This constructor is needed for correct deserialization.
        /// </remarks>
        public BoardObjectInventoryItem()
        {
        }
        
        /// <summary>
        /// Item name.
        /// </summary>
        [FullSerializer.fsProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Item type.
        /// </summary>
        [FullSerializer.fsProperty("type")]
        public BoardObjectTypeId Type { get; set; }

        /// <summary>
        /// Item category.
        /// </summary>
        [FullSerializer.fsProperty("category")]
        public BoardObjectCategory Category { get; set; }

        /// <summary>
        /// Item order.
        /// </summary>
        [FullSerializer.fsProperty("order")]
        public int Order { get; set; }

        /// <summary>
        /// Item price.
        /// </summary>
        [FullSerializer.fsProperty("price")]
        public int Price { get; set; }

        /// <summary>
        /// Item level available.
        /// </summary>
        [FullSerializer.fsProperty("levelAvailable")]
        public int LevelAvailable { get; set; }

        /// <summary>
        /// Princess loot category.
        /// </summary>
        [FullSerializer.fsProperty("princessLootCategory")]
        public string PrincessLootCategory { get; set; }
        
        /// <summary>
        /// Probability item showing.
        /// </summary>
        [FullSerializer.fsProperty("probability")]
        public int? Probability { get; set; }

        /// <summary>
        /// Item upgrades.
        /// </summary>
        [FullSerializer.fsProperty("upgrades")]
        public BoardObjectInventoryUpdateItem[] Upgrades { get; set; }
	}

    /// <summary>
    /// Board object inventory update item.
    /// </summary>
    public class BoardObjectInventoryUpdateItem
    {
        /// <summary>
        /// Do not use this constructor.
        /// </summary>
        /// <remarks>
        /// This constructor is needed for correct deserialization.
        /// </remarks>
        public BoardObjectInventoryUpdateItem()
        {
        }
        
        /// <summary>
        /// Upgrade price.
        /// </summary>
        [FullSerializer.fsProperty("price")]
        public int Price { get; set; }

        /// <summary>
        /// Waiting time.
        /// </summary>
        [FullSerializer.fsProperty("waitingTime")]
        public int WaitingTime { get; set; }
    }
}
