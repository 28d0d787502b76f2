/*
 * Relays the board editor's management requests: any code can call one of the Raise methods, and
 * every subscriber to the matching event is notified through the shared EventRaiser with a fresh,
 * empty EventArgs. The events carry no data, so the event itself tells which request was made.
 */
using System;


namespace Passage.Assets.Scripts.PassageBoard
{
    public class BoardEditorManagementEventAggregator
    {
        /// <summary>
        /// Publishers and subscribers must both use this shared instance to reach each other;
        /// because the constructor is public, a separately created instance has its own,
        /// unconnected events.
        /// </summary>
        public static readonly BoardEditorManagementEventAggregator Instance = new BoardEditorManagementEventAggregator();


        public BoardEditorManagementEventAggregator()
        {
        }

        public event EventHandler<EventArgs> ApproveEditedLevelRequested;
        public event EventHandler<EventArgs> PreviewEditedLevelRequested;
        public event EventHandler<EventArgs> RestartAliveLevelRequested;
        public event EventHandler<EventArgs> StopAndLeaveAliveLevelRequested;
        public event EventHandler<EventArgs> ExitFromEditorRequested;

        public void RaiseApproveEditedLevelRequested()
        {
            EventRaiser.Instance.RaiseEvent(ApproveEditedLevelRequested, new EventArgs());
        }

        public void RaisePreviewEditedLevelRequested()
        {
            EventRaiser.Instance.RaiseEvent(PreviewEditedLevelRequested, new EventArgs());
        }

        public void RaiseRestartAliveLevelRequested()
        {
            EventRaiser.Instance.RaiseEvent(RestartAliveLevelRequested, new EventArgs());
        }

        public void RaiseStopAndLeaveAliveLevelRequested()
        {
            EventRaiser.Instance.RaiseEvent(StopAndLeaveAliveLevelRequested, new EventArgs());
        }

        public void RaiseExitFromEditorRequested()
        {
            EventRaiser.Instance.RaiseEvent(ExitFromEditorRequested, new EventArgs());
        }
    }
}
