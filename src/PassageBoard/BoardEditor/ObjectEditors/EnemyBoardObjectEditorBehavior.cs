/*
 * Edits the move speed of enemy objects whose behaviour exposes a speed property. On the first
 * ReloadInfo it creates a single speed scrollbar from the prefab under MoveSpeedScrollbarPanel,
 * and each reload then sets it to the edited object's speed. Moving the scrollbar writes the value
 * back and reloads the object. RevertChanges restores the speed from OldBoardObject before the
 * base revert runs.
 */
using Assets.Scripts.UI;
using Foundation.Databinding;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors
{
    public class EnemyBoardObjectEditorBehavior<T> : BoardObjectEditorBehavior<T> where T : Behaviour, ISpeedPropertyOwner, IBoardObject
    {
        public ScrollbarUiBehavior ScrollbarUiPrefab;
        public GameObject MoveSpeedScrollbarPanel;
        private ScrollbarUiBehavior _moveSpeedScrollbar;

        public virtual void InstantiateScrollbars()
        {
            // The null check makes creation happen once, so later ReloadInfo calls reuse the same
            // scrollbar and its single event subscription.
            if (_moveSpeedScrollbar == null)
            {
                _moveSpeedScrollbar = Instantiate(ScrollbarUiPrefab);
                _moveSpeedScrollbar.StepStartingValue = 1;
                _moveSpeedScrollbar.StepCount = 3;
                _moveSpeedScrollbar.ValueMultiplier = 1;
                _moveSpeedScrollbar.ShowValueLabel = false;
                _moveSpeedScrollbar.HandlerColor = HandlerColors.Green;
                _moveSpeedScrollbar.TitleKey = "UI.ObjectConfigTitle.Speed";
                _moveSpeedScrollbar.OnBindingUpdate += MoveSpeedScrollbarOnOnBindingUpdate;
                _moveSpeedScrollbar.transform.SetParent(MoveSpeedScrollbarPanel.transform, false);
            }
        }

        private void MoveSpeedScrollbarOnOnBindingUpdate(ObservableMessage obj)
        {
            // The scrollbar value is cast to int before being stored, then the object is reloaded
            // so the change shows at once.
            BoardObjectEdit.Speed = (int) obj.Value;
            BoardObjectEdit.Reload();
        }

        public override void ReloadInfo()
        {
            base.ReloadInfo();

            // Must run before the value is set below, since _moveSpeedScrollbar is null until the
            // first call.
            InstantiateScrollbars();

            _moveSpeedScrollbar.InitializeScrollbarValue((int) BoardObjectEdit.Speed);
        }

        public override IBoardObject RevertChanges()
        {
            BoardObjectEdit.Speed = OldBoardObject.Speed;

            return base.RevertChanges();
        }
    }
}
