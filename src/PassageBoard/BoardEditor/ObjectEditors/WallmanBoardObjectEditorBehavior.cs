/*
 * Adds a turn-direction slider to the enemy editor for a wallman, translating between the slider
 * position and the enemy's TurnDirection and tinting the handle to match. InstantiateScrollbars
 * configures the inspector-assigned slider, and ReloadInfo loads it from the enemy. The handler
 * writes changes back and reloads the enemy, and RevertChanges restores TurnDirection before the
 * base revert.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Enemies;
using Assets.Scripts.Databinding;
using Assets.Scripts.UI;
using Foundation.Databinding;

using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors
{
    public class WallmanBoardObjectEditorBehavior : EnemyBoardObjectEditorBehavior<WallmanBoardObjectBehavior>
    {
        public RScrollbarUiBehavior TurnTypeScrollbar;

        public override void InstantiateScrollbars()
        {
            base.InstantiateScrollbars();

            TurnTypeScrollbar.StepStartingValue = 0;
            TurnTypeScrollbar.ValueMultiplier = -1;
            TurnTypeScrollbar.StepCount = 2;
            TurnTypeScrollbar.ShowValueLabel = false;
            TurnTypeScrollbar.HandlerColor = HandlerColors.Yellow;


            // This runs on every InstantiateScrollbars call, so the handler is removed first and
            // the prefab-assigned slider keeps a single subscription.
            TurnTypeScrollbar.OnBindingUpdate -= RotationDirectionOnOnBindingUpdate;
            TurnTypeScrollbar.OnBindingUpdate += RotationDirectionOnOnBindingUpdate;
        }

        private void RotationDirectionOnOnBindingUpdate(ObservableMessage obj)
        {
            var turnDirection = ((int)obj.Value);
            // Slider value 0 stands for TurnDirection 1, so 0 is stored as 1 and any other value
            // is stored unchanged.
            BoardObjectEdit.TurnDirection = turnDirection == 0 ? 1 : turnDirection;
            BoardObjectEdit.Reload();

            SetHandlerColor();
        }

        public override void ReloadInfo()
        {
            base.ReloadInfo();

            // This is the inverse of the handler's mapping: TurnDirection 1 shows at slider value
            // 0, and any other direction shows at its own value.
            TurnTypeScrollbar.InitializeScrollbarValue(BoardObjectEdit.TurnDirection == 1 ? 0 : BoardObjectEdit.TurnDirection);
            SetHandlerColor();
        }

        /// <summary>
        /// Green marks a direction of -1, and every other value, including 1, shows yellow.
        /// </summary>
        private void SetHandlerColor()
        {
            if (BoardObjectEdit.TurnDirection == -1)
            {
                TurnTypeScrollbar.ChangeColor(HandlerColors.Green);
            }
            else
            {
                TurnTypeScrollbar.ChangeColor(HandlerColors.Yellow);
            }
        }

        public override IBoardObject RevertChanges()
        {
            BoardObjectEdit.TurnDirection = OldBoardObject.TurnDirection;

            return base.RevertChanges();
        }
    }
}
