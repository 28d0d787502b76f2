/*
 * Gives editor parts one shared place to announce object builds, removals, sales and free-flag
 * changes. A caller invokes a Raise method, which wraps its single argument in an EventArgs of
 * that type and hands the event and those args to EventRaiser, so subscribers get the value
 * without knowing who sent it.
 */
using System;
using Passage.Assets.Scripts.GameManagment;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// Editor events about single objects: a catalogue item asked to be built, an object built,
    /// removed or sold, and a change of an object's free flag.
    /// </summary>
    public class BoardEditObjectEventAggregator
    {
        /// <summary>
        /// A single shared instance held in a static field, so handlers added to its events stay
        /// attached until they are removed.
        /// </summary>
        public static readonly BoardEditObjectEventAggregator Instance = new BoardEditObjectEventAggregator();

        public event EventHandler<EventArgs<InventoryBoardObject>> BuildRequest;
        public event EventHandler<EventArgs<BoardObjectCreatedInfo>> ObjectBuildDone;
        public event EventHandler<EventArgs<BoardObjectTypeId>> ObjectRemoved;
        public event EventHandler<EventArgs<IBoardObject>> ObjectSellDone;
        /// <summary>
        /// Carries only the object's name, so listeners have to match the inventory item by that
        /// name.
        /// </summary>
        public event EventHandler<EventArgs<string>> FreeObjectChangedRequest;

        public void RaiseBuildRequest(InventoryBoardObject inventoryBoardObject)
        {
            EventRaiser.Instance.RaiseEvent(BuildRequest, new EventArgs<InventoryBoardObject>(inventoryBoardObject));
        }

        public void RaiseObjectBuildDone(BoardObjectCreatedInfo createdInfo)
        {
            EventRaiser.Instance.RaiseEvent(ObjectBuildDone, new EventArgs<BoardObjectCreatedInfo>(createdInfo));
        }

        /// <summary>
        /// Only the type id is passed, not the object, so listeners can adjust per-type counts but
        /// cannot reach the removed instance.
        /// </summary>
        public void RaiseObjectRemoved(BoardObjectTypeId typeId)
        {
            EventRaiser.Instance.RaiseEvent(ObjectRemoved, new EventArgs<BoardObjectTypeId>(typeId));
        }

        public void RaiseObjectSellDone(IBoardObject boardObject)
        {
            EventRaiser.Instance.RaiseEvent(ObjectSellDone, new EventArgs<IBoardObject>(boardObject));
        }

        public void RaiseFreeObjectChangedRequest(string objectName)
        {
            EventRaiser.Instance.RaiseEvent(FreeObjectChangedRequest, new EventArgs<string>(objectName));
        }
    }
}
