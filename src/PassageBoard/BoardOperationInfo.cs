using System;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// What the board is being used for (edit, play, replay...) and whether its objects are
    /// active. A new operation mode makes the objects active again, except in Edit mode where
    /// they stand still.
    /// </summary>
    public class BoardOperationInfo
    {
        public static readonly BoardOperationInfo Instance = new BoardOperationInfo();

        private BoardOperationMode _boardOperationMode;
        private BoardObjectActivityMode _boardObjectsActivityMode;

        private BoardOperationInfo()
        {
            _boardOperationMode = BoardOperationMode.None;
            _boardObjectsActivityMode = BoardObjectActivityMode.Active;
        }

        public event EventHandler<EventArgs<BoardOperationMode>> OnBoardOperationModeChanged;

        public BoardOperationMode BoardOperationMode
        {
            get { return _boardOperationMode; }
            set
            {
                _boardOperationMode = value;
                BoardObjectsActivityMode = value == BoardOperationMode.Edit
                    ? BoardObjectActivityMode.Inactive
                    : BoardObjectActivityMode.Active;

                EventRaiser.Instance.RaiseEvent(OnBoardOperationModeChanged, () => new EventArgs<BoardOperationMode>(value));
            }
        }

        /// <summary>
        /// A change is announced through BoardStateEventAggregator.ObjectStateChanged.
        /// </summary>
        public BoardObjectActivityMode BoardObjectsActivityMode
        {
            get { return _boardObjectsActivityMode; }
            set
            {
                if (_boardObjectsActivityMode == value)
                {
                    return;
                }

                _boardObjectsActivityMode = value;
                BoardStateEventAggregator.Instance.RaiseObjectStateChanged();
            }
        }
    }
}
