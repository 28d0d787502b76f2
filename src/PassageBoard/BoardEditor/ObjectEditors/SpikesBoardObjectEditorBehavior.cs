/*
 * Edits the timing of spikes objects through three scrollbars: start delay, active time and
 * inactive time. On the first ReloadInfo each scrollbar is built from the shared prefab and placed
 * under its own panel; every reload then sets the three values from the edited object. Moving a
 * scrollbar casts its value to int, writes it into the matching property and reloads the object so
 * the change shows. RevertChanges copies all three timings back from OldBoardObject before the
 * base revert runs.
 */
using Assets.Scripts.UI;
using Foundation.Databinding;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors
{
    public class SpikesBoardObjectEditorBehavior : BoardObjectEditorBehavior<SpikesBoardObjectBehavior>
    {
        public ScrollbarUiBehavior ScrollbarUiPrefab;
        public GameObject DelayScrollbarPanel;
        public GameObject ActiveScrollbarPanel;
        public GameObject InActiveScrollbarPanel;

        private ScrollbarUiBehavior _delayScrollbar;
        private ScrollbarUiBehavior _activeScrollbar;
        private ScrollbarUiBehavior _inActiveScrollbar;

        /// <summary>
        /// Each scrollbar has its own null check, so a call creates only those still missing and
        /// never subscribes a handler twice to the same scrollbar.
        /// </summary>
        private void InstantiateScrollbars()
        {
            if (_delayScrollbar == null)
            {
                _delayScrollbar = Instantiate(ScrollbarUiPrefab);
                // Delay starts from 0 with 10 steps, while active and inactive times start from 2
                // with 5 steps; all three show their value with an "s" unit label.
                _delayScrollbar.StepStartingValue = 0;
                _delayScrollbar.StepCount = 10;
                _delayScrollbar.ValueMultiplier = 1;
                _delayScrollbar.ShowValueLabel = true;
                _delayScrollbar.ValueLabelUnit = "s";
                _delayScrollbar.HandlerColor = HandlerColors.Yellow;
                _delayScrollbar.TitleKey = "UI.ObjectConfigTitle.SlideOutDelay";
                _delayScrollbar.OnBindingUpdate += DelayScrollbarOnOnBindingUpdate;
                // Passing false to SetParent keeps the scrollbar's local layout under the panel
                // instead of preserving its world position.
                _delayScrollbar.transform.SetParent(DelayScrollbarPanel.transform, false);
            }
            if (_activeScrollbar == null)
            {
                _activeScrollbar = Instantiate(ScrollbarUiPrefab);
                _activeScrollbar.StepStartingValue = 2;
                _activeScrollbar.StepCount = 5;
                _activeScrollbar.ValueMultiplier = 1;
                _activeScrollbar.ShowValueLabel = true;
                _activeScrollbar.ValueLabelUnit = "s";
                _activeScrollbar.HandlerColor = HandlerColors.Green;
                _activeScrollbar.TitleKey = "UI.ObjectConfigTitle.ActiveTime";
                _activeScrollbar.OnBindingUpdate += ActiveScrollbarOnOnBindingUpdate;
                _activeScrollbar.transform.SetParent(ActiveScrollbarPanel.transform, false);
            }
            if (_inActiveScrollbar == null)
            {
                _inActiveScrollbar = Instantiate(ScrollbarUiPrefab);
                _inActiveScrollbar.StepStartingValue = 2;
                _inActiveScrollbar.StepCount = 5;
                _inActiveScrollbar.ValueMultiplier = 1;
                _inActiveScrollbar.ShowValueLabel = true;
                _inActiveScrollbar.ValueLabelUnit = "s";
                _inActiveScrollbar.HandlerColor = HandlerColors.Orange;
                _inActiveScrollbar.TitleKey = "UI.ObjectConfigTitle.InActiveTime";
                _inActiveScrollbar.OnBindingUpdate += InActiveScrollbarOnOnBindingUpdate;
                _inActiveScrollbar.transform.SetParent(InActiveScrollbarPanel.transform, false);
            }
        }

        /// <summary>
        /// Each of the three handlers writes one timing and reloads the edited object straight
        /// away, so every scrollbar step is applied at once.
        /// </summary>
        private void DelayScrollbarOnOnBindingUpdate(ObservableMessage obj)
        {
            BoardObjectEdit.Delay = (int) obj.Value;
            BoardObjectEdit.Reload();
        }

        private void ActiveScrollbarOnOnBindingUpdate(ObservableMessage obj)
        {
            BoardObjectEdit.ActiveTime = (int) obj.Value;
            BoardObjectEdit.Reload();
        }

        private void InActiveScrollbarOnOnBindingUpdate(ObservableMessage obj)
        {
            BoardObjectEdit.InactiveTime = (int) obj.Value;
            BoardObjectEdit.Reload();
        }

        public override void ReloadInfo()
        {
            base.ReloadInfo();

            // Must come before the three InitializeScrollbarValue calls, which would otherwise run
            // on null fields during the first reload.
            InstantiateScrollbars();

            _delayScrollbar.InitializeScrollbarValue((int) BoardObjectEdit.Delay);
            _activeScrollbar.InitializeScrollbarValue((int) BoardObjectEdit.ActiveTime);
            _inActiveScrollbar.InitializeScrollbarValue((int) BoardObjectEdit.InactiveTime);
        }

        public override IBoardObject RevertChanges()
        {
            // All three timings are restored before the base revert runs.
            BoardObjectEdit.ActiveTime = OldBoardObject.ActiveTime;
            BoardObjectEdit.InactiveTime = OldBoardObject.InactiveTime;
            BoardObjectEdit.Delay = OldBoardObject.Delay;

            return base.RevertChanges();
        }
    }
}
