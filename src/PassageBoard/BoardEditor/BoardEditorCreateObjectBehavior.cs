/*
 * Turns a catalogue item into a placed board object for the editor. BuildBoardObject filters out
 * the tools, compares the price with the coin balance, and hands the builder's spawner and player
 * to the creator spawner. Build then picks the creator call that matches the item type. Only after
 * an object is actually built does it use up a free item and announce ObjectBuildDone, so a build
 * that fails costs nothing.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard.BoardBuilding;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// Builds a catalogue object on the free cells nearest the camera, through
    /// BoardObjectEditorCreatorSpawner, and raises ObjectBuildDone with its price.
    /// BoardEditorBehvior calls it for a build request once the previous selection is closed; the
    /// price itself is taken when the object is deselected (BoardEditorBehvior's soar).
    /// </summary>
    public class BoardEditorCreateObjectBehavior : MonoBehaviour
    {
        /// <summary>
        /// One creator spawner for the life of this component. Matrix and the spawner and player
        /// references are stored on it, so they carry over from one build to the next.
        /// </summary>
        private readonly BoardObjectEditorCreatorSpawner _creatorSpawner = new BoardObjectEditorCreatorSpawner();

        /// <summary>
        /// Passes straight through to the creator spawner, which keeps the only copy of the matrix.
        /// </summary>
        public IBoardMatrix<IBoardObjectSet> Matrix
        {
            get { return _creatorSpawner.Matrix; }
            set { _creatorSpawner.Matrix = value; }
        }

        /// <summary>
        /// Has to be assigned before any item passes the price check, because its spawner and
        /// player are read on every such build.
        /// </summary>
        public BoardBuilderBehavior BoardBuilderBehavior { get; set; }

        private UiManager Ui
        {
            get { return UiManager.Instance; }
        }

        /// <summary>
        /// Floor and wall are tools, not objects, and build nothing. A paid object needs the coins
        /// for its price; a free one uses up the free item. Returns null when nothing was built.
        /// </summary>
        public IBoardObject BuildBoardObject(InventoryBoardObject inventoryItem)
        {
            if (inventoryItem == null || inventoryItem.Type == BoardObjectTypeId.Field || inventoryItem.Type == BoardObjectTypeId.Wall)
            {
                return null;
            }

            // A free item counts as price 0, so it passes the balance check even with no coins.
            // For example, an item priced 50 with a balance of 30 stops here, while the same item
            // marked free goes on.
            var price = inventoryItem.IsFree ? 0 : inventoryItem.Price;
            if (price > GameManager.Instance.Store.GetCoinsBalance())
            {
                // When coins fall short, nothing is spawned and no event is raised.
                Ui.ShowNotEnoughCurrency(null);
                return null;
            }

            // These are read from the builder on every build rather than once, so the creator
            // spawner follows the builder if it swaps either of them.
            _creatorSpawner.SpawnerBehavior = BoardBuilderBehavior.SpawnerBehavior;
            _creatorSpawner.PlayerBoardObjectBehavior = BoardBuilderBehavior.PlayerBoardObjectBehavior;

            var boardObject = Build(inventoryItem);
            if (boardObject == null)
            {
                return null;
            }

            // The free item is used up only after a successful build; a null from Build leaves it
            // in the inventory.
            if (inventoryItem.IsFree)
            {
                GameManager.Instance.Inventory.RemoveFreeObject(inventoryItem.Name);
            }

            // The price sent is the one checked above, so it is 0 for a free item.
            BoardEditObjectEventAggregator.Instance.RaiseObjectBuildDone(new BoardObjectCreatedInfo
            {
                BoardObject = boardObject,
                Price = price
            });
            return boardObject;
        }

        /// <summary>
        /// Maps each buildable type to its creator call. A type without a case logs a warning and
        /// returns null, which BuildBoardObject treats like any failed build: no free item is used
        /// and no event is raised.
        /// </summary>
        private IBoardObject Build(InventoryBoardObject inventoryItem)
        {
            switch (inventoryItem.Type)
            {
                case BoardObjectTypeId.FloorHole:
                    return _creatorSpawner.BuildAcidBoardObject(inventoryItem);
                case BoardObjectTypeId.Barrel:
                    return _creatorSpawner.BuildBarrelBoardObject(inventoryItem);
                case BoardObjectTypeId.Crate:
                    return _creatorSpawner.BuildCrateBoardObject(inventoryItem);
                case BoardObjectTypeId.Spikes:
                    return _creatorSpawner.BuildSpikesBoardObject(inventoryItem);
                case BoardObjectTypeId.Trap:
                    return _creatorSpawner.BuildTrapBoardObject(inventoryItem);
                case BoardObjectTypeId.TriggeredPass:
                    return _creatorSpawner.BuildTriggeredPassBoardObject(inventoryItem);
                case BoardObjectTypeId.SinglePass:
                    return _creatorSpawner.BuildSinglePassBoardObject(inventoryItem);
                case BoardObjectTypeId.Ghost:
                    return _creatorSpawner.BuildGhostBoardObject(inventoryItem);
                case BoardObjectTypeId.Goblin:
                    return _creatorSpawner.BuildGoblinBoardObject(inventoryItem);
                case BoardObjectTypeId.Watchman:
                    return _creatorSpawner.BuildWatchmanBoardObject(inventoryItem);
                case BoardObjectTypeId.Wallman:
                    return _creatorSpawner.BuildWallmanBoardObject(inventoryItem);
                case BoardObjectTypeId.Coins:
                    return _creatorSpawner.BuildCoinsBoardObject(inventoryItem);
                case BoardObjectTypeId.Key:
                    return _creatorSpawner.BuildKeyBoardObject(inventoryItem);
                case BoardObjectTypeId.MagicPotion:
                    return _creatorSpawner.BuildMagicPotionBoardObject(inventoryItem);
                case BoardObjectTypeId.TowerCannon:
                    return _creatorSpawner.BuildTowerCannonBoardObject(inventoryItem);
                case BoardObjectTypeId.TowerHarmonic:
                    return _creatorSpawner.BuildTowerHarmonicBoardObject(inventoryItem);
                case BoardObjectTypeId.TowerLaser:
                    return _creatorSpawner.BuildTowerLaserBoardObject(inventoryItem);
                case BoardObjectTypeId.Portal:
                    return _creatorSpawner.BuildPortalBoardObject(inventoryItem);
                default:
                    Debug.LogWarning(string.Format("No editor build for board object type '{0}'", inventoryItem.Type));
                    return null;
            }
        }
    }
}
