/*
 * Removes the object that is currently in edit mode from the editor board. An existing object
 * first gets a sell price and a confirmation popup, while a new object is removed at once for
 * nothing. Removal takes the object out of its matrix cell, together with any linked partners: the
 * trigger and pass pair, or the connected portal and its key. Along the way it updates the object
 * counters, returns free objects to the inventory, and refunds coins with a floating-value
 * animation. It then destroys the game objects, clears the static solid cell for towers and raises
 * the removal event. Removing an existing object ends with an asynchronous save of the matrix.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard.BoardEditor.UI;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Dangerous;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.UI.Base;
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
    public class BoardEditorRemoveObjectBehavior : MonoBehaviour
    {
        public GameObject ObjectEditorPanel;
        public GameObject UiPanel;
        public ObjectSoarValueBehavior ObjectSoarValueBehavior;
        public BoardEditorLevelManagerBehavior BoardEditorLevelManagerBehavior;

        public IBoardObject BoardObjectInEditMode { get; set; }
        public IBoardMatrix<IBoardObjectSet> Matrix { get; set; }

        private UiManager Ui { get { return UiManager.Instance; } }

        /// <summary>
        /// Only existing objects are priced and confirmed. A new object goes straight to removal
        /// with a price of 0.
        /// </summary>
        public void RemovedBoardObject(bool isNewObject)
        {
            if (!isNewObject)
            {
                var priceToGet = GetObjectPriceToSell(BoardObjectInEditMode);
                Ui.ShowSellQuestionPopup(priceToGet, () =>
                {
                    RemovedBoardObjectInternal(priceToGet, isNewObject);
                });
            }
            else
            {
                RemovedBoardObjectInternal(0, isNewObject);
            }
        }

        private void RemovedBoardObjectInternal(int priceToGet, bool isNewObject)
        {
            // The confirmation callback runs later, so the object in edit mode is checked again
            // here.
            if (BoardObjectInEditMode == null)
            {
                return;
            }
            // The panel is reparented before the object is destroyed, so it is not destroyed along
            // with the object if it sits under the object's hierarchy.
            ObjectEditorPanel.transform.SetParent(UiPanel.transform);

            // Worked out once and used again at the end to clear a tower's static solid cell.
            Int32Vector2 boardPosition = BW.WorldPositionToBoardPosition(BoardObjectInEditMode.Position);
            Matrix[boardPosition].Remove(BoardObjectInEditMode);

            // Each removed object decrements the counter once, and each linked partner below
            // decrements it separately.
            BoardEditorInfo.Instance.RemoveObject();

            if (BoardObjectInEditMode.TypeId == BoardObjectTypeId.Key)
            {
                BoardCollectedItemInfo.Instance.RemoveKey(BoardObjectInEditMode);
            }

            // Removing a portal key also raises a portal-open event for its portal type.
            if (BoardObjectInEditMode.TypeId == BoardObjectTypeId.PortalKey)
            {
                BoardCollectedItemInfo.Instance.RemoveKey(BoardObjectInEditMode);

                var portalKeyBoardObject = BoardObjectInEditMode as BoardObjects.PortalKeyBoardObjectBehavior;
                if (portalKeyBoardObject != null)
                {
                    BoardStateEventAggregator.Instance.RaisePortalOpen(portalKeyBoardObject.PortalType);
                }
            }

            // The pass and its trigger are always removed together, whichever of the two is being
            // edited.
            if (BoardObjectInEditMode.TypeId == BoardObjectTypeId.TriggeredPass)
            {
                var passObject = BoardObjectInEditMode as TriggeredPassBoardObjectBehavior;

                if (passObject != null)
                {
                    Matrix[BW.WorldPositionToBoardPosition(passObject.TriggerObject.Position)].Remove(passObject.TriggerObject);
                    Destroy(passObject.TriggerObject.Behavior.gameObject);
                    BoardEditorInfo.Instance.RemoveObject();
                }
            }

            if (BoardObjectInEditMode.TypeId == BoardObjectTypeId.TriggeredPassTrigger)
            {
                var triggerObject = BoardObjectInEditMode as TriggeredPassTriggerBoardObjectBehavior;

                if (triggerObject != null)
                {
                    Matrix[BW.WorldPositionToBoardPosition(triggerObject.TriggeredPassObject.Position)].Remove(triggerObject.TriggeredPassObject);
                    Destroy(triggerObject.TriggeredPassObject.Behavior.gameObject);
                    BoardEditorInfo.Instance.RemoveObject();
                }
            }

            // ConnectedPortal is used without a null check. The connected key is optional and is
            // removed only when present.
            if (BoardObjectInEditMode.TypeId == BoardObjectTypeId.Portal)
            {
                var portalObject = BoardObjectInEditMode as BoardObjects.PortalBoardObjectBehavior;
                if (portalObject != null)
                {
                    //remove connected portal
                    Matrix[BW.WorldPositionToBoardPosition(portalObject.ConnectedPortal.Position)].Remove(portalObject.ConnectedPortal);
                    Destroy(portalObject.ConnectedPortal.Behavior.gameObject);
                    BoardEditorInfo.Instance.RemoveObject();

                    //remover connected key
                    if (portalObject.ConnectedKey != null)
                    {
                        BoardCollectedItemInfo.Instance.RemoveKey(portalObject.ConnectedKey);
                        var key = portalObject.ConnectedKey;
                        Matrix[BW.WorldPositionToBoardPosition(key.Position)].Remove(key);
                        Destroy(portalObject.ConnectedKey.Behavior.gameObject);
                        BoardEditorInfo.Instance.RemoveObject();
                    }
                }
            }

            // Runs before Destroy because SellObject reads the object's position, flags and type.
            SellObject(priceToGet, isNewObject);

            Destroy(BoardObjectInEditMode.Behavior.gameObject);

            // Towers are registered as static solids, so their cell is freed here.
            if (BoardObjectInEditMode.TypeId == BoardObjectTypeId.TowerRotating ||
                BoardObjectInEditMode.TypeId == BoardObjectTypeId.TowerCannon ||
                BoardObjectInEditMode.TypeId == BoardObjectTypeId.TowerHarmonic ||
                BoardObjectInEditMode.TypeId == BoardObjectTypeId.TowerLaser)
            {
                PassageBoardInfo.Current.RemoveStaticSolid(boardPosition);
            }

            BoardEditObjectEventAggregator.Instance.RaiseObjectRemoved(BoardObjectInEditMode.TypeId);
        }

        /// <summary>
        /// The price is the floor of (base price plus upgrade cost), multiplied by the mercantile
        /// rate when the object is approved. The base is 0 for free objects. If this object is
        /// mid-upgrade, the cost of the next level is counted. For example, a base of 20, an
        /// upgrade cost of 30 and a rate of 1.2 give 60. Null or unknown objects give 0.
        /// </summary>
        private int GetObjectPriceToSell(IBoardObject boardObject)
        {
            if (boardObject != null)
            {
                var price = 0;
                var inventoryObject = GameManager.Instance.Inventory.GetInventoryBoardObject(boardObject.Name);
                if (inventoryObject != null)
                {
                    var basicPrice = 0;
                    if (!boardObject.IsFree)
                    {
                        basicPrice = inventoryObject.Price;
                    }

                    var upradableObject = boardObject as IUpgradableObject;
                    if (upradableObject != null)
                    {
                        var upgradeInfo = GameManager.Instance.Inventory.GetUpgradeObjectInfo();
                        var level = upradableObject.Level;
                        if (upgradeInfo.Key == upradableObject.Guid && upgradeInfo.Value != TimeSpan.Zero)
                        {
                            level++;
                        }
                        basicPrice += inventoryObject.GetCurrentUpgradeCost(level);
                    }

                    //Four approved objects in editor, we have this bonus from the game manager also
                    price = Convert.ToInt32(Math.Floor(basicPrice * (boardObject.IsApproved ? GameManager.Instance.Attribute.GetMercantileRate() : 1)));
                }

                return price;
            }

            return 0;
        }

        private void SellObject(int priceToGet, bool isNewObject)
        {
            if (!isNewObject)
            {
                //if upgrading this object then end it
                var upgradableObject = BoardObjectInEditMode as IUpgradableObject;
                if (upgradableObject != null)
                {
                    var upgradeInfo = GameManager.Instance.Inventory.GetUpgradeObjectInfo();
                    // The object is mid-upgrade when its Guid matches and time remains, and that
                    // upgrade is ended because the object is being sold.
                    if (upgradeInfo.Key == upgradableObject.Guid && upgradeInfo.Value != TimeSpan.Zero)
                    {
                        GameManager.Instance.Inventory.ResetUpgradeObject();
                    }
                }

                // Only unapproved free objects go back to the inventory as free objects.
                if (!BoardObjectInEditMode.IsApproved)
                {
                    if (BoardObjectInEditMode.IsFree)
                    {
                        GameManager.Instance.Inventory.AddFreeObject(BoardObjectInEditMode.Name);
                        BoardEditObjectEventAggregator.Instance.RaiseObjectSellDone(BoardObjectInEditMode);
                    }
                }

                // Declared before the animation starts. The matrix is saved only once pending
                // single actions have finished.
                var reqId = Guid.NewGuid().ToString();
                SingleActionRequestManager.RequestDeclare(reqId);

                if (priceToGet > 0)
                {
                    // The coins are granted only when the animation completes, through
                    // ObjectSoldAction.
                    ObjectSoarValueBehavior.Initiate(priceToGet, BoardObjectInEditMode.Position, ObjectSoarType.Positive);
                    var typeId = BoardObjectInEditMode.TypeId.ToString().ToLower();
                    ObjectSoarValueBehavior.StartAnimation(() =>
                    {
                        ObjectSoldAction(typeId);
                    }, null);
                }

                //after making sure that single action requests are done:
                SingleActionRequestManager.RequestExecute(reqId,
                    () =>
                    {
                        BoardEditorLevelManagerBehavior.SaveOfflineEditLevelAsync(Matrix.Elements);
                    });
            }
            else
            {
                if (!BoardObjectInEditMode.IsApproved)
                {
                    if (BoardObjectInEditMode.IsFree)
                    {
                        GameManager.Instance.Inventory.AddFreeObject(BoardObjectInEditMode.Name);
                        BoardEditObjectEventAggregator.Instance.RaiseObjectSellDone(BoardObjectInEditMode);
                    }
                }

                // A new object earns no refund, and the value animation is hidden instead.
                ObjectSoarValueBehavior.Inactivate();
            }
        }

        private void ObjectSoldAction(string typeId)
        {
            // The amount comes from the Value set by Initiate, not from a fresh price calculation.
            GameManager.Instance.Store.GiveCoins(ObjectSoarValueBehavior.Value, ResourceItemType.Editor, typeId);
            SoundController.Instance.PlayObjectSold();
        }
    }
}
