/*
 * Builds and drives the configuration sliders for a tower being edited on the board: shoot delay,
 * shoot frequency or inactive time, and rotation direction. ReloadInfo creates the sliders on
 * first use, loads them from the tower's current values, and shows either the horizontal or the
 * vertical layout depending on the tower's fire direction mode. Each slider change is written
 * straight back to the edited tower, which is then reloaded. RevertChanges copies the three values
 * back from the saved copy before the base revert runs. Delay and frequency each have a horizontal
 * and a vertical slider sharing one handler, so either layout edits the same value.
 */
using Assets.Scripts.Databinding;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Assets.Scripts.UI;
using Foundation.Databinding;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors
{
    /// <summary>
    /// T must be a Unity Behaviour that is both a tower and a board object, so BoardObjectEdit
    /// exposes the timing and rotation properties read and written below.
    /// </summary>
    public class TowerBoardObjectEditorBehavior<T> : BoardObjectEditorBehavior<T> where T : Behaviour, ICommonTowerObject,IBoardObject
    {
        /// <summary>
        /// The slider instances stay null until the first ReloadInfo call creates them through
        /// InstantiateScrollbars.
        /// </summary>
        private ScrollbarUiBehavior _delayScrollbarHor;
        private ScrollbarUiBehavior _delayScrollbarVert;
        private ScrollbarUiBehavior _frequencyScrollbarHor;
        private ScrollbarUiBehavior _frequencyScrollbarVert;
        private RScrollbarUiBehavior _rotationScrollbar;
        public GameObject Separators;

        public RScrollbarUiBehavior RScrollbarUiPrefab;
        public ScrollbarUiBehavior ScrollbarUiPrefab;
        public ScrollbarUiBehavior ScrollbarVertUiPrefab;

        public GameObject DelayScrollbarVertPanel;
        public GameObject DelayScrollbarHorPanel;
        public GameObject FrequencyScrollbarVertPanel;
        public GameObject FrequencyScrollbarHorPanel;
        public GameObject RotationScrollbarPanel;

        public RectTransform Background;
        /// <summary>
        /// These two constants are used both as slider settings and as the two terms of the
        /// frequency-to-inactivity mapping, so changing either one also changes how stored
        /// inactivity times are shown.
        /// </summary>
        private const int FrequencyStepCount = 5;
        private const int FrequencyMinInactiveSeconds = 2;


        /// <summary>
        /// Each slider is created only while its field is null, so repeated ReloadInfo calls reuse
        /// the same instance and subscribe its handler only once. Settings that depend on the tower
        /// type, such as StepStartingValue and TitleKey, are fixed by whichever tower was being
        /// edited when the slider was first made.
        /// </summary>
        private void InstantiateScrollbars()
        {
            if (_delayScrollbarHor == null)
            {
                _delayScrollbarHor = Instantiate(ScrollbarUiPrefab);

                _delayScrollbarHor.StepStartingValue = 0;
                _delayScrollbarHor.StepCount = 10;
                _delayScrollbarHor.ValueMultiplier = 1;
                _delayScrollbarHor.ShowValueLabel = true;
                _delayScrollbarHor.ValueLabelUnit = "s";
                _delayScrollbarHor.HandlerColor = HandlerColors.Green;

                _delayScrollbarHor.TitleKey = "UI.ObjectConfigTitle.ShootDelay";
                _delayScrollbarHor.OnBindingUpdate += DelayScrollbarOnOnBindingUpdate;

                // Passing false to SetParent keeps the prefab's local layout inside the panel
                // rather than its world position.
                _delayScrollbarHor.transform.SetParent(DelayScrollbarHorPanel.transform, false);
            }

            if (_delayScrollbarVert == null)
            {
                _delayScrollbarVert = Instantiate(ScrollbarVertUiPrefab);

                _delayScrollbarVert.StepStartingValue = 0;
                _delayScrollbarVert.StepCount = 10;
                _delayScrollbarVert.ValueMultiplier = 1;
                _delayScrollbarVert.ShowValueLabel = true;
                _delayScrollbarVert.ValueLabelUnit = "s";
                _delayScrollbarVert.HandlerColor = HandlerColors.Green;

                _delayScrollbarVert.TitleKey = "UI.ObjectConfigTitle.ShootDelay";
                _delayScrollbarVert.OnBindingUpdate += DelayScrollbarOnOnBindingUpdate;

                _delayScrollbarVert.transform.SetParent(DelayScrollbarVertPanel.transform, false);
            }

            if (_frequencyScrollbarHor == null)
            {
                _frequencyScrollbarHor = Instantiate(ScrollbarUiPrefab);

                // Harmonic towers edit inactive time directly, so their slider starts at the
                // minimum inactive seconds. Other towers start at 1 because their value is
                // inverted in the handler.
                _frequencyScrollbarHor.StepStartingValue = BoardObjectEdit is HarmonicTowerBoardObjectBehavior ? FrequencyMinInactiveSeconds : 1;
                _frequencyScrollbarHor.StepCount = FrequencyStepCount;
                _frequencyScrollbarHor.ValueMultiplier = 1;
                _frequencyScrollbarHor.ShowValueLabel = true;
                _frequencyScrollbarHor.ValueLabelUnit = "s";
                _frequencyScrollbarHor.HandlerColor = HandlerColors.Orange;

                _frequencyScrollbarHor.TitleKey = BoardObjectEdit is HarmonicTowerBoardObjectBehavior ? "UI.ObjectConfigTitle.InActiveTime" : "UI.ObjectConfigTitle.ShootFrequency";
                _frequencyScrollbarHor.OnBindingUpdate += FrequencyScrollbarOnOnBindingUpdate;

                _frequencyScrollbarHor.transform.SetParent(FrequencyScrollbarHorPanel.transform, false);
            }

            if (_frequencyScrollbarVert == null)
            {
                _frequencyScrollbarVert = Instantiate(ScrollbarVertUiPrefab);

                _frequencyScrollbarVert.StepStartingValue = BoardObjectEdit is HarmonicTowerBoardObjectBehavior ? FrequencyMinInactiveSeconds : 1;
                _frequencyScrollbarVert.StepCount = FrequencyStepCount;
                _frequencyScrollbarVert.ValueMultiplier = 1;
                _frequencyScrollbarVert.ShowValueLabel = true;
                _frequencyScrollbarVert.ValueLabelUnit = "s";
                _frequencyScrollbarVert.HandlerColor = HandlerColors.Orange;

                _frequencyScrollbarVert.TitleKey = BoardObjectEdit is HarmonicTowerBoardObjectBehavior ? "UI.ObjectConfigTitle.InActiveTime" : "UI.ObjectConfigTitle.ShootFrequency";
                _frequencyScrollbarVert.OnBindingUpdate += FrequencyScrollbarOnOnBindingUpdate;

                _frequencyScrollbarVert.transform.SetParent(FrequencyScrollbarVertPanel.transform, false);
            }

            if (_rotationScrollbar == null)
            {
                _rotationScrollbar = Instantiate(RScrollbarUiPrefab);

                _rotationScrollbar.ShowValueLabel = false;
                _rotationScrollbar.HandlerColor = HandlerColors.Green;

                _rotationScrollbar.TitleKey = "UI.ObjectConfigTitle.Rotation";
                _rotationScrollbar.OnBindingUpdate += RotationDirectionOnOnBindingUpdate;

                _rotationScrollbar.transform.SetParent(RotationScrollbarPanel.transform, false);
            }
        }

        /// <summary>
        /// For ordinary towers, a higher slider value means more frequent shots, so the value is
        /// inverted as 7 minus the value: slider 1 gives 6 seconds of inactivity and slider 5 gives
        /// 2. Harmonic towers store the slider value unchanged.
        /// </summary>
        private void FrequencyScrollbarOnOnBindingUpdate(ObservableMessage obj)
        {
            var frequencyValue = (int)obj.Value;

            var shootIncativeTimeValue = BoardObjectEdit is HarmonicTowerBoardObjectBehavior 
                ? frequencyValue
                : FrequencyStepCount + FrequencyMinInactiveSeconds - frequencyValue;
            BoardObjectEdit.ShootInactivityTime = shootIncativeTimeValue;

            BoardObjectEdit.Reload();
        }

        private void DelayScrollbarOnOnBindingUpdate(ObservableMessage obj)
        {
            BoardObjectEdit.FirstShootDelay = (int)obj.Value;
            BoardObjectEdit.Reload();
        }

        private void RotationDirectionOnOnBindingUpdate(ObservableMessage obj)
        {
            BoardObjectEdit.RotationDirection = (int)obj.Value;
            BoardObjectEdit.Reload();
        }

        public override void ReloadInfo()
        {
            base.ReloadInfo();

            // This must run before the initialization below, because the slider fields are null
            // until it creates them.
            InstantiateScrollbars();

            // initialize all scroll bar values
            _delayScrollbarHor.InitializeScrollbarValue((int)BoardObjectEdit.FirstShootDelay);
            _delayScrollbarVert.InitializeScrollbarValue((int)BoardObjectEdit.FirstShootDelay);

            // This applies the same 7-minus mapping as the handler. The mapping is its own
            // inverse, so a stored inactivity of 6 shows again as slider value 1.
            var frequencyValue = (BoardObjectEdit is HarmonicTowerBoardObjectBehavior)
                ? (int)BoardObjectEdit.ShootInactivityTime
                : FrequencyStepCount + FrequencyMinInactiveSeconds - (int)BoardObjectEdit.ShootInactivityTime;

            _frequencyScrollbarHor.InitializeScrollbarValue(frequencyValue);
            _frequencyScrollbarVert.InitializeScrollbarValue(frequencyValue);


            _rotationScrollbar.InitializeScrollbarValue(BoardObjectEdit.RotationDirection);


            // show or hide panels depending on current fire mode
            RotationScrollbarPanel.SetActive(BoardObjectEdit.FireDirectionMode != RotatingTowerFireDirectionMode.All);

            // In All mode only the horizontal delay and frequency sliders are visible. Any other
            // mode shows the vertical pair together with the rotation slider and the separators.
            DelayScrollbarVertPanel.SetActive(BoardObjectEdit.FireDirectionMode != RotatingTowerFireDirectionMode.All);
            DelayScrollbarHorPanel.SetActive(BoardObjectEdit.FireDirectionMode == RotatingTowerFireDirectionMode.All);

            FrequencyScrollbarVertPanel.SetActive(BoardObjectEdit.FireDirectionMode != RotatingTowerFireDirectionMode.All);
            FrequencyScrollbarHorPanel.SetActive(BoardObjectEdit.FireDirectionMode == RotatingTowerFireDirectionMode.All);

            Separators.SetActive(BoardObjectEdit.FireDirectionMode != RotatingTowerFireDirectionMode.All);

            // Only the y pivot changes: 0.15 when the vertical layout is shown and 0.40 for the
            // horizontal one. The x pivot is kept.
            Background.pivot = new Vector2(Background.pivot.x, BoardObjectEdit.FireDirectionMode != RotatingTowerFireDirectionMode.All ? 0.15f : .40f);
        }

        /// <summary>
        /// The three tower values this editor changes are restored before delegating, so the base
        /// revert runs with those fields already back at their saved values.
        /// </summary>
        public override IBoardObject RevertChanges()
        {
            BoardObjectEdit.FirstShootDelay = OldBoardObject.FirstShootDelay;
            BoardObjectEdit.ShootInactivityTime = OldBoardObject.ShootInactivityTime;
            BoardObjectEdit.RotationDirection = OldBoardObject.RotationDirection;

            return base.RevertChanges();
        }
    }




    public class TriggeredPassBoardObjectEditorBehavior
    {


    }
}
