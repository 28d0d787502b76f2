/*
 * Drives the level editor's side menu. On Start it fills the item panel with visible inventory
 * items and fills the field panel with field items, using the surface type of the first slim field
 * found on the board. It also hides the exit button during two tutorial editor steps. Initialize
 * must supply the board matrix and editor before Start, because Start reads the matrix. Other
 * methods forward selection changes to the field panel, check for unsaved changes on exit, and
 * start test or preview mode.
 */
using System;
using System.Linq;
using UnityEngine.UI;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardEditor.UI;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Fields;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.UI.EditorMenu
{
    public class EditorMenuUiBehaviour : UiBehaviour
    {
        public UnityEngine.UI.Button approveLevelButon;
        public UnityEngine.UI.Button exitButton;

        private ObjectListPanelBehavior _objectListPanelBehavior;
        private FieldsListPanelBehavior _fieldListPanelBehavior;
        private IBoardMatrix<IBoardObjectSet> _matrix;
        private BoardEditorBehvior _boardEditor;
        private PortalBoardObjectType? _portalType;

        /// <summary>
        /// The value can be set before Start. The setter forwards it only once the object panel
        /// exists, and Start forwards the stored value after finding the panel.
        /// </summary>
        public PortalBoardObjectType? PortalType
        {
            get { return _portalType; }
            set
            {
                _portalType = value;
                if (_objectListPanelBehavior != null)
                {
                    _objectListPanelBehavior.SetPortalType(_portalType);
                }
            }
        }

        /// <summary>
        /// Assigned at the end of Start, so it stays null until a menu has started and then refers
        /// to the most recently started one.
        /// </summary>
        public static EditorMenuUiBehaviour Current { get; private set; }

        public override void Start()
        {
            base.Start();

            _objectListPanelBehavior = GetComponentInChildren<ObjectListPanelBehavior>();
            // Only item-category entries marked visible are offered, while the field panel below
            // takes all field entries.
            _objectListPanelBehavior.Set(GameManager.Instance.Inventory.InventoryItems
                .Where(x => x.Category == BoardObjectCategory.Items && x.Visible).ToArray());
            _objectListPanelBehavior.SetPortalType(this.PortalType);

            _fieldListPanelBehavior = GetComponentInChildren<FieldsListPanelBehavior>();
            _fieldListPanelBehavior.Set(GameManager.Instance.Inventory.InventoryItems
                .Where(x => x.Category == BoardObjectCategory.Fields).ToArray(), GetFirstBoardObjectSurfaceType());

            // The exit button is hidden while the tutorial forces a tap on the editor or offers
            // the maze-building reward, so it can't be used during those steps.
            if (MainStoryProvider.PersistentContext.Output.EditorExplanation.ForceToTapOnEditor ||
                MainStoryProvider.PersistentContext.Output.EditorExplanation.OfferRewardForBuildingMaze)
            {
                exitButton.gameObject.SetActive(false);
            }


            Current = this;
        }

        public override UiObjectType ObjectType
        {
            get
            {
                return UiObjectType.EditorMenu;
            }
        }

        /// <summary>
        /// Must be called before Start, because Start, GoToHome and GetFirstBoardObjectSurfaceType
        /// all read _matrix, and GoToHome uses _boardEditor.
        /// </summary>
        public void Initialize(IBoardMatrix<IBoardObjectSet> matrix, BoardEditorBehvior boardEditor)
        {
            _matrix = matrix;
            _boardEditor = boardEditor;
        }

        /// <summary>
        /// Flattens every cell's objects and keeps only fields. It returns the surface of the first
        /// SlimFieldBoardObject in the matrix's order, or StandardYellow if there is none.
        /// </summary>
        private FieldBoardObjectSurfaceType GetFirstBoardObjectSurfaceType()
        {
            var fieldBoardObjectSurfaceType = FieldBoardObjectSurfaceType.StandardYellow;
            var fieldBoardObjectList = _matrix.Elements.ToList()
                .SelectMany(x => x.Value.GetAllObjects())
                .Where(x => x.TypeId == BoardObjectTypeId.Field)
                .ToList();

            foreach (var fieldBoardObject in fieldBoardObjectList)
            {
                var slimFieldBoardObject = fieldBoardObject as SlimFieldBoardObject;
                if (slimFieldBoardObject != null)
                {
                    fieldBoardObjectSurfaceType = slimFieldBoardObject.FieldBoardObjectSurfaceType;
                    break;
                }
            }

            return fieldBoardObjectSurfaceType;
        }

        public void UnselectAllFields()
        {
            _fieldListPanelBehavior.UnselectAllFields();
        }

        public void ResetSpriteFields(FieldBoardObjectSurfaceType fieldSurfaceType)
        {
            _fieldListPanelBehavior.ResetSpriteFields(fieldSurfaceType);
        }

        public void SetApproverAndExitButtonsInteractable(bool interactable)
        {
            approveLevelButon.interactable = interactable;
            exitButton.interactable = interactable;
        }

        /// <summary>
        /// Compares the board's current definition with the saved offline copy of the level being
        /// edited. With no saved copy, or with a different definition, it shows the
        /// exit-without-save popup and saves synchronously. Only an unchanged level goes straight
        /// to the level board.
        /// </summary>
        public void GoToHome()
        {
            var offlineLevel = GameManager.Instance.Level.GetOfflineLevel(
                GameManager.Instance.Level.GetCurrentLevelIdToEdit());
            var isCurrentLevelNull = offlineLevel == null;
            if (offlineLevel != null)
            {
                var levelDefinition = LevelDefinitionMatrixDescriptor.GetLevelDefinitionV1(_matrix.Elements);
                // The flag becomes true when the definition built from the board does not equal
                // the saved one.
                isCurrentLevelNull = !levelDefinition.Equals(offlineLevel.Level.LevelDefinition);
            }

            if (isCurrentLevelNull)
            {
                Ui.ShowExitWithoutSavePopup();
                _boardEditor.SaveOfflineLevelSync();
            }
            else
            {
                Game.Navigation.LoadLevelBoard(null);
            }
        }

        /// <summary>
        /// The menu is hidden before the preview request is raised.
        /// </summary>
        public void SwitchToTestView()
        {
            Ui.HideUiObject(Ui.EditorMenuUi);
            BoardEditorManagementEventAggregator.Instance.RaisePreviewEditedLevelRequested();
        }

        /// <summary>
        /// Runs the test action with a null argument, then tells the main story that approval of
        /// the edited level was requested.
        /// </summary>
        public void SwitchToTest()
        {
            var action = new TestPlayerMazeAction(Ui.EditorMenuUi);
            action.Execute(null);
            MainStoryEventAggregator.RaiseApproveEditedLevelRequested();
        }

        /// <summary>
        /// Normal clears the field selection, and Floor or Wall selects the matching entry. Any
        /// other mode leaves the panel unchanged.
        /// </summary>
        public void ObjectEditorModeChanged(BoardObjectEditorMode objectEditorMode)
        {
            switch (objectEditorMode)
            {
                case BoardObjectEditorMode.Normal:
                    _fieldListPanelBehavior.UnselectAllFields();
                    break;
                case BoardObjectEditorMode.Floor:
                    _fieldListPanelBehavior.SelectFloorObject();
                    break;
                case BoardObjectEditorMode.Wall:
                    _fieldListPanelBehavior.SelectWallObject();
                    break;
            }
        }
    }
}
