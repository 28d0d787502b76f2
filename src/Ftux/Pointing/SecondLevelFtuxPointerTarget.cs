/*
 * Points the tutorial at the level board map's item at index 1 and lifts that item's canvas and
 * the player above the overlay while shown, restoring them on cleanup. PrepareBeforeShow must run
 * before Position or BoundingBox is read, since both depend on the item it fetches.
 */
using Passage.Assets.Scripts.LevelBoard;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.Pointing
{
    public class SecondLevelFtuxPointerTarget : IFtuxPointerTarget
    {
        public Vector2 Position
        {
            get { return _levelBoardItem.TowerBaseTransform.position; }
        }

        public Rect BoundingBox
        {
            // A 5x5 box centred 0.2 left of and 0.75 above the tower base. For example, base
            // (10,0) gives x 7.3..12.3 and y -1.75..3.25.
            get { return new Rect(Position.x - 2.5f - 0.2f, Position.y + 0.75f - 2.5f, 5f, 5f); }
        }

        private LevelBoardItemBehaviour _levelBoardItem;
        private Canvas _levelBoardCanvas;
        private string _levelBoardCanvasOriginalSortingLayerName;
        private int _levelBoardCanvasOriginalSortingOrder;

        public void PrepareBeforeShow()
        {
            _levelBoardItem = LevelBoardMapBehaviour.Current.LevelBoardItemsList[1];
            _levelBoardCanvas = _levelBoardItem.GetComponent<Canvas>();
            // The original layer and order are saved so CleanupBeforeHide can restore them, which
            // requires each prepare to be paired with one cleanup.
            _levelBoardCanvasOriginalSortingLayerName = _levelBoardCanvas.sortingLayerName;
            _levelBoardCanvasOriginalSortingOrder = _levelBoardCanvas.sortingOrder;
            _levelBoardCanvas.sortingLayerName = "UI";
            // In LevelBoardScene, 1150 sits above the overlay's 1110 and below the pointer's 1500.
            // The player at 1300 sits above the item.
            _levelBoardCanvas.sortingOrder = 1150;  // over overlay
            LevelBoardMapBehaviour.Current.ChangePlayerSortingOrder(1300);  // over board item
        }

        public void CleanupBeforeHide()
        {
            _levelBoardCanvas.sortingLayerName = _levelBoardCanvasOriginalSortingLayerName;
            _levelBoardCanvas.sortingOrder = _levelBoardCanvasOriginalSortingOrder;
            LevelBoardMapBehaviour.Current.ChangePlayerSortingOrderToDefault();
        }
    }
}
