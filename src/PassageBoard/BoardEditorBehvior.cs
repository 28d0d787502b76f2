/*
 * Runs the board editor scene. Start hands one shared board matrix to the builder, the edit panel,
 * the create and remove behaviors and the editor menu, loads the level to edit, and subscribes to
 * the editor and player event aggregators. A build request either toggles the floor or wall icon
 * mode or builds an object. A finished build is put into edit mode with the edit panel attached to
 * it. Leaving edit mode plays the soar animation, whose callbacks take or give coins, and saves
 * the level through SingleActionRequestManager. Approve, preview, restart and stop requests
 * rebuild the board in different operation modes, and player moves are recorded only while
 * approving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts.PassageBoard.BoardBuilding;
using Passage.Assets.Scripts.PassageBoard.BoardEditor;
using Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors;
using Passage.Assets.Scripts.PassageBoard.BoardEditor.UI;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Fields;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling;
using Passage.Assets.Scripts.PassageBoard.CameraWork;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.Ftux.MainStory;
using UnityEngine;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.EditorMenu;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// Expects RouteEditorBehavior, EditIconBehavior and the create, remove and level manager
    /// behaviors on the same GameObject, because Start fetches them with GetComponent.
    /// </summary>
    public class BoardEditorBehvior : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Created in Start only after _routeEditorBehavior is fetched, so it is null before then;
        /// Update and OnDestroy check for that.
        /// </summary>
        private EditorTouchDispatcher _boardEditorTouchDispatcher;
        private RouteEditorBehavior _routeEditorBehavior;
        private EditIconBehavior _editIconBehavior;

        public BoardBuilderBehavior boardBuilderBehavior;
        /// <summary>
        /// Its Value is the amount that ObjectBoughtAction takes and ObjectSoldAction gives when
        /// the soar animation ends.
        /// </summary>
        public ObjectSoarValueBehavior ObjectSoarValueBehavior;

		/// <summary>
		/// Parent the edit panel is moved back under whenever no object is being edited.
		/// </summary>
		public GameObject UIPanel;
        public BoardObjectInEditModePanelBehavior boardObjectInEditModePanelBehavior;
        private PlayerControllerBehavior _playerControllerBehavior;
        private EditorMenuUiBehaviour _boardEditorMenuUiBehavior;
        private BoardEditorCreateObjectBehavior _boardEditorCreateObjectBehavior;
        private BoardEditorRemoveObjectBehavior _boardEditorRemoveObjectBehavior;
        private BoardEditorLevelManagerBehavior _boardEditorLevelManagerBehavior;
        private BoardEditorObjectConfigManager _boardEditorObjectConfigManager;

        private BoardObjectEditorMode _objectEditorMode;

        /// <summary>
        /// Viewport fractions passed to CameraHelper.BoundingBoxInViewport when checking whether
        /// the board's solid area is still visible.
        /// </summary>
        public static readonly RectArea CameraViewportMargin = new RectArea(0.08f, 0.32f, 0.1f, 0.14f);
        /// <summary>
        /// Set by RemoveField when the board's bounding area leaves the viewport; Update then pans
        /// the camera each frame until it is visible again.
        /// </summary>
        private bool _findClosestSeenObject;
        /// <summary>
        /// Set after a newly built object enters edit mode; the next OnUpgradingObject clears it
        /// and zeroes DelayPayment, and the next EnableEditMode also clears it.
        /// </summary>
        private bool _isObjectCreating = false;
        /// <summary>
        /// Set when a field is created outside the static solid bounding area, because the floor
        /// icon area is derived from that area.
        /// </summary>
        private bool _requireReloadIcons;
        /// <summary>
        /// Guard for AsyncReloadIconsPositions; CreateField and UpdateEditIconPositions reset it to
        /// false.
        /// </summary>
        private bool _asyncReloadIconsPositions;
        /// <summary>
        /// Cached state so the ObjectsTranslucent setter walks the matrix only when the value
        /// really changes.
        /// </summary>
        private bool _objectsTranslucent;
        #endregion

        #region Properties

        /// <summary>
        /// Created once in Start and shared by reference with the builder, panel, create and remove
        /// behaviors and the menu UI; null before Start runs.
        /// </summary>
        public IBoardMatrix<IBoardObjectSet> Matrix { get; private set; }

        private UiManager Ui
        {
            get { return UiManager.Instance; }
        }

        /// <summary>
        /// Assigning the current value returns at once, so icons are not regenerated; any real
        /// change updates translucency, the menu, the floor config panel and the edit icons, in
        /// that order.
        /// </summary>
        public BoardObjectEditorMode ObjectEditorMode
        {
            get { return _objectEditorMode; }
            set
            {
                if (_objectEditorMode == value)
                {
                    return;
                }

                _objectEditorMode = value;

                // Floor and Wall modes both make every object on the board translucent; only
                // Normal restores them.
                ObjectsTranslucent = _objectEditorMode != BoardObjectEditorMode.Normal;

                _boardEditorMenuUiBehavior.ObjectEditorModeChanged(_objectEditorMode);
                // Enabling the floor config takes the first field object in the matrix, and First
                // throws if the matrix holds no field.
                SetFloorObjectConfig(_objectEditorMode == BoardObjectEditorMode.Floor);

                // The previous icon set is stopped before a new one is generated, so switching
                // from Wall to Floor replaces the icons instead of adding to them.
                _editIconBehavior.Stop();

                if (_objectEditorMode == BoardObjectEditorMode.Wall)
                {
                    // Wall icons go on cells whose object set holds exactly one object; a cell
                    // holding two objects gets no icon.
                    _editIconBehavior.Generate(Matrix.Elements.Where(x => x.Value.Count == 1).Select(x => x.Position).ToList(), BoardObjectEditorMode.Wall);
                    _editIconBehavior.Run();
                }
                else if (_objectEditorMode == BoardObjectEditorMode.Floor)
                {
                    // Floor icons go on the empty positions around the board that
                    // GetWallIconPositions returns.
                    _editIconBehavior.Generate(GetWallIconPositions(), BoardObjectEditorMode.Floor);
                    _editIconBehavior.Run();
                }

                // Fires the floor-deselected story event on any switch to Normal or Wall, even if
                // the previous mode was not Floor.
                if (_objectEditorMode != BoardObjectEditorMode.Floor)
                {
                    OnFloorToolDeselected();
                }
            }
        }
        #endregion

        /// <summary>
        /// The player control events are static, so OnDestroy must remove these handlers or the
        /// aggregator keeps calling a destroyed behavior.
        /// </summary>
        void Awake()
        {
            _playerControllerBehavior = gameObject.AddComponent<PlayerControllerBehavior>();
            PlayerControlEventAggregator.MoveRequested += PlayerControlEventAggregator_MoveRequested;
            PlayerControlEventAggregator.TurnRequested += PlayerControlEventAggregator_TurnRequested;
            PlayerControlEventAggregator.StopRequested += PlayerControlEventAggregator_StopRequested;
            PlayerControlEventAggregator.ShootRequested += PlayerControlEventAggregator_ShootRequested;
        }

        /// <summary>
        /// Order matters here: components are fetched before the touch dispatcher needs
        /// _routeEditorBehavior, Matrix exists before the level is loaded, and the menu UI is
        /// assigned before PortalCountChange writes to it. ObjectEditorMode must not change before
        /// the menu is assigned, because its setter calls into it.
        /// </summary>
        void Start()
        {
            SingleActionRequestManager.Reset();
            BoardEditorInfo.Instance.ClearUpgradeObjects();

            SoundController.Instance.UnmuteSoundGameplayMixer();

            _routeEditorBehavior = GetComponent<RouteEditorBehavior>();
            _editIconBehavior = GetComponent<EditIconBehavior>();
            _boardEditorCreateObjectBehavior = GetComponent<BoardEditorCreateObjectBehavior>();
            _boardEditorRemoveObjectBehavior = GetComponent<BoardEditorRemoveObjectBehavior>();
            _boardEditorLevelManagerBehavior = GetComponent<BoardEditorLevelManagerBehavior>();
            _boardEditorObjectConfigManager = new BoardEditorObjectConfigManager();

            // Set before SetEditMode, which centers the camera on the player only in Edit mode.
            BoardOperationInfo.Instance.BoardOperationMode = BoardOperationMode.Edit;

            GameManager.Instance.PlayerCustomizationShop.ResetPlayerCustomizationDisplayInfoSettings();

            // The builder is given the same matrix instance before LoadLevelAtStart, so the level
            // is built against the object every other component reads.
            Matrix = new BoardMatrix<IBoardObjectSet>();
            boardBuilderBehavior.Matrix = Matrix;

            LoadLevelAtStart();

            boardObjectInEditModePanelBehavior.UpgradeBoardObjectBehavior.OnUpgradedObject += OnUpgradedObject;
            boardObjectInEditModePanelBehavior.UpgradeBoardObjectBehavior.OnUpgradingObject += OnUpgradingObject;
            boardObjectInEditModePanelBehavior.OnBoardObjectMoved += OnBoardObjectMoved;
            boardObjectInEditModePanelBehavior.OnEditRouteStart += OnEditRouteStart;
            boardObjectInEditModePanelBehavior.OnEditRouteEnd += OnEditRouteEnd;
            boardObjectInEditModePanelBehavior.OnClearRoute += OnClearRoute;
            boardObjectInEditModePanelBehavior.Matrix = Matrix;
            boardObjectInEditModePanelBehavior.BoardEditorObjectConfigManager = _boardEditorObjectConfigManager;

            _boardEditorRemoveObjectBehavior.Matrix = Matrix;
            _boardEditorCreateObjectBehavior.Matrix = Matrix;
            _boardEditorCreateObjectBehavior.BoardBuilderBehavior = boardBuilderBehavior;

            InitBoardEditorTouchDispatcher();
            SetEditMode();

            // The ObjectEditorMode setter and PortalCountChange both call into this menu, so it
            // must be set before the first call to either.
            _boardEditorMenuUiBehavior = Ui.EditorMenuUi;
            _boardEditorMenuUiBehavior.Initialize(Matrix, this);
            Ui.ShowUiObject(_boardEditorMenuUiBehavior, null);

            BoardEditorManagementEventAggregator.Instance.ApproveEditedLevelRequested += BoardEditorManagementEventAggregator_ApproveEditedLevelRequested;
            BoardEditorManagementEventAggregator.Instance.PreviewEditedLevelRequested += BoardEditorManagementEventAggregator_PreviewEditedLevelRequested;
            BoardEditorManagementEventAggregator.Instance.RestartAliveLevelRequested += BoardEditorManagementEventAggregator_RestartAliveLevelRequested;
            BoardEditorManagementEventAggregator.Instance.StopAndLeaveAliveLevelRequested += BoardEditorManagementEventAggregator_StopAndLeaveAliveLevelRequested;
            BoardEditorManagementEventAggregator.Instance.ExitFromEditorRequested += BoardEditorManagementEventAggregator_ExitFromEditorRequested;

            BoardEditObjectEventAggregator.Instance.BuildRequest += OnBuildBoardObjectRequested;
            BoardEditObjectEventAggregator.Instance.ObjectBuildDone += OnObjectBuildDone;
            BoardEditObjectEventAggregator.Instance.ObjectRemoved += OnObjectRemoved;

            // Computes the first free portal type from the portals the loaded level already holds.
            PortalCountChange();

            // On return from an upgrade flow, a finished upgrade shows its popup; otherwise an
            // object still upgrading is put back into edit mode and the camera is centered on it.
            if (BoardEditorInfo.Instance.UpgradedObject != null)
            {
                UiManager.Instance.ShowObjectUpgradedPopup(BoardEditorInfo.Instance.UpgradedObject);
            }
            else if (BoardEditorInfo.Instance.UpgradingObject != null)
            {
                EnableEditMode(BoardEditorInfo.Instance.UpgradingObject.BoardObject);
                PassageBoardCameraBehavior.Current.CameraPositioner.SetPosition(BoardEditorInfo.Instance.UpgradingObject.BoardObject.Position);
            }
        }

        void Update()
        {
            if (_boardEditorTouchDispatcher != null)
            {
                _boardEditorTouchDispatcher.Update();
            }

            if (_findClosestSeenObject && boardBuilderBehavior != null)
            {
                // Aims one board object size to the right of the player and moves 3 × deltaTime of
                // the remaining gap each frame. At 60 fps that is 5% of the gap per frame, so the
                // camera slows as it nears the target; z is kept.
                Vector3 target = boardBuilderBehavior.PlayerBoardObjectBehavior.Position;
                target.x += BW.BoardObjectWorldSize;
                Vector3 position = Camera.main.transform.position;
                var direction = target - position;
                var tmpPosition = position + direction * Time.deltaTime * 3f;
                Camera.main.transform.position = new Vector3(tmpPosition.x, tmpPosition.y,
                    Camera.main.transform.position.z);

                // Stops the panning as soon as the board's bounding area fits the viewport inside
                // CameraViewportMargin.
                if (BoardBoundingBoxInViewport())
                {
                    _findClosestSeenObject = false;
                }
            }
        }

        void OnDestroy()
        {
            // The inspector reference can already be gone when the scene is torn down, hence the
            // null check before unsubscribing.
            if (boardObjectInEditModePanelBehavior != null)
            {
                boardObjectInEditModePanelBehavior.UpgradeBoardObjectBehavior.OnUpgradedObject -= OnUpgradedObject;
                boardObjectInEditModePanelBehavior.UpgradeBoardObjectBehavior.OnUpgradingObject -= OnUpgradingObject;
                boardObjectInEditModePanelBehavior.OnBoardObjectMoved -= OnBoardObjectMoved;
                boardObjectInEditModePanelBehavior.OnEditRouteStart -= OnEditRouteStart;
                boardObjectInEditModePanelBehavior.OnEditRouteEnd -= OnEditRouteEnd;
                boardObjectInEditModePanelBehavior.OnClearRoute -= OnClearRoute;
            }

            BoardEditorManagementEventAggregator.Instance.ApproveEditedLevelRequested -= BoardEditorManagementEventAggregator_ApproveEditedLevelRequested;
            BoardEditorManagementEventAggregator.Instance.PreviewEditedLevelRequested -= BoardEditorManagementEventAggregator_PreviewEditedLevelRequested;
            BoardEditorManagementEventAggregator.Instance.RestartAliveLevelRequested -= BoardEditorManagementEventAggregator_RestartAliveLevelRequested;
            BoardEditorManagementEventAggregator.Instance.StopAndLeaveAliveLevelRequested -= BoardEditorManagementEventAggregator_StopAndLeaveAliveLevelRequested;
            BoardEditorManagementEventAggregator.Instance.ExitFromEditorRequested -= BoardEditorManagementEventAggregator_ExitFromEditorRequested;

            BoardEditObjectEventAggregator.Instance.BuildRequest -= OnBuildBoardObjectRequested;
            BoardEditObjectEventAggregator.Instance.ObjectBuildDone -= OnObjectBuildDone;
            BoardEditObjectEventAggregator.Instance.ObjectRemoved -= OnObjectRemoved;
            if (_boardEditorTouchDispatcher != null)
            {
                _boardEditorTouchDispatcher.OnDestory();
            }

            PlayerControlEventAggregator.MoveRequested -= PlayerControlEventAggregator_MoveRequested;
            PlayerControlEventAggregator.TurnRequested -= PlayerControlEventAggregator_TurnRequested;
            PlayerControlEventAggregator.StopRequested -= PlayerControlEventAggregator_StopRequested;
            PlayerControlEventAggregator.ShootRequested -= PlayerControlEventAggregator_ShootRequested;

            // Leaves the player controller deactivated on exit, the same state SetEditMode sets.
            PlayerControllerActivityManager.Instance.Setup(false, false);
        }

        private void OnObjectBuildDone(object sender, EventArgs<BoardObjectCreatedInfo> e)
        {
            // Placing a portal changes which portal type is still free, so the menu's PortalType
            // is recomputed.
            if (e.Data.BoardObject.TypeId == BoardObjectTypeId.Portal)
            {
                PortalCountChange();
            }

            // For a paid object the price is stored as DelayPayment on the upgrade behavior, and a
            // negative soar value is shown at the object below.
            if (!e.Data.BoardObject.IsFree)
            {
                boardObjectInEditModePanelBehavior.UpgradeBoardObjectBehavior.DelayPayment = e.Data.Price;
            }

            // EnableEditMode first closes any object already being edited, which saves it and
            // plays its animation. newObject: true lets a later error remove this object instead
            // of reverting it.
            EnableEditMode(e.Data.BoardObject, newObject: true);

            // Runs the error check at the new object's board cell so an invalid placement is
            // flagged at once.
            boardObjectInEditModePanelBehavior.CheckError(
                e.Data.BoardObject.Position.WorldPositionToBoardPosition(),
                e.Data.BoardObject);

            if (!e.Data.BoardObject.IsFree)
            {
                ObjectSoarValueBehavior.Initiate(e.Data.Price, e.Data.BoardObject.Position,
                    ObjectSoarType.Negative);
            }

            // Must come after EnableEditMode, which resets the flag to false at its end.
            _isObjectCreating = true;
            //dont save here!
        }

        private void OnBuildBoardObjectRequested(object sender, EventArgs<InventoryBoardObject> e)
        {
            // Any open route edit and any edited object are closed before the mode changes, so
            // they are saved or reverted first.
            CloseRouteEditorIfOpen();
            DisableAndRevertIfErrorEditMode();

            if (e.Data.Type == BoardObjectTypeId.Field)
            {
                // Field and Wall act as toggles: choosing Field while already in Floor mode goes
                // back to Normal, otherwise it switches to Floor.
                ObjectEditorMode = (ObjectEditorMode == BoardObjectEditorMode.Floor)
                    ? BoardObjectEditorMode.Normal
                    : BoardObjectEditorMode.Floor;
                if (ObjectEditorMode == BoardObjectEditorMode.Floor)
                {
                    MainStoryEventAggregator.RaiseFloorToolSelected();
                }
            }
            else if (e.Data.Type == BoardObjectTypeId.Wall)
            {
                ObjectEditorMode = (ObjectEditorMode == BoardObjectEditorMode.Wall) ? BoardObjectEditorMode.Normal : BoardObjectEditorMode.Wall;
            }
			else
			{
				// Spikes raise a story event before being built like any other object type.
				if (e.Data.Type == BoardObjectTypeId.Spikes)
				{
					MainStoryEventAggregator.RaiseFreeSpikesBuild();
				}
				ObjectEditorMode = BoardObjectEditorMode.Normal;
				// The object is built after the previous selection was closed above.
				_boardEditorCreateObjectBehavior.BuildBoardObject(e.Data);
            }
        }

        /// <summary>
        /// Returns null when Matrix.InRange(position) is already true, false when the field
        /// capacity would be exceeded, and true when a field was created.
        /// </summary>
        public bool? CreateField(Int32Vector2 position)
        {
            if (!Matrix.InRange(position))
            {
                // Capacity check on the count after adding: with a maximum of 50 and 50 fields
                // already placed, 50 < 51 holds, so the popup is shown and false returned.
                if (GameManager.Instance.Attribute.GetMaxFieldCapacity() < BoardEditorInfo.Instance.FieldsCount + 1)
                {
                    Ui.ShowFieldsNotEnoughGoToCastleQuestionPopup(null);
                    return false;
                }

                FieldBoardObjectSurfaceType surfaceType = FieldBoardObjectSurfaceType.StandardYellow; //default type is yellow
                List<IBoardObject> fields = Matrix.Elements.ToList().SelectMany(x => x.Value.GetAllObjects()).Where(x => x.TypeId == BoardObjectTypeId.Field).ToList(); //get field type from custom field
                // Only the first SlimFieldBoardObject found decides the surface type; objects of
                // other field classes are skipped, and yellow remains if none is found.
                foreach (IBoardObject field in fields)
                {
                    SlimFieldBoardObject f = field as SlimFieldBoardObject;
                    if (f == null)
                        continue;

                    surfaceType = f.FieldBoardObjectSurfaceType;
                    break;
                }

                // A field outside the current solid area widens the board, so the icon positions
                // derived from that area must be rebuilt later.
                Int32RectArea area = PassageBoardInfo.Current.GetStaticSolidBoundingArea();
                if (position.X < area.XMin || position.X > area.XMax || position.Y < area.YMin || position.Y > area.YMax)
                {
                    _requireReloadIcons = true;
                }

                // The new field gets its own object set, then the matrix, field count, wall
                // builder, rendered fields and icon list are all updated for that cell.
                SlimFieldBoardObject fieldBoardObject = new SlimFieldBoardObject(position.BoardPositionToWorldPosition(), surfaceType);
                BoardObjectSet boardObjectSet = new BoardObjectSet();
                boardObjectSet.Add(fieldBoardObject);
                Matrix.Add(position, boardObjectSet);
                BoardEditorInfo.Instance.AddField();
                boardObjectInEditModePanelBehavior.WallBuilderBehavior.AddFloorField(position);
                boardBuilderBehavior.RegenerateFields(new List<Int32Vector2>() { position });
                _editIconBehavior.RemovePosition(position);
                // Clearing the guard lets the next AsyncReloadIconsPositions call rebuild the
                // icons that _requireReloadIcons asks for.
                _asyncReloadIconsPositions = false;
                SoundController.Instance.PlayWallErase();

                MainStoryEventAggregator.RaiseFloorToolUsed();
                return true;
            }
            return null;
        }

        /// <summary>
        /// Ignores null and non-field objects.
        /// </summary>
        public void RemoveField(IBoardObject boardObject)
        {
            if (boardObject == null || boardObject.TypeId != BoardObjectTypeId.Field)
            {
                return;
            }
            Int32Vector2 position = boardObject.Position.WorldPositionToBoardPosition();
            // The object is removed from its cell's set, then the cell entry itself is dropped
            // from the matrix.
            Matrix[position].Remove(boardObject);
            Matrix.Remove(position);
            BoardEditorInfo.Instance.RemoveField();
            boardBuilderBehavior.RemoveFloorField(position);
            _editIconBehavior.RemovePosition(position);
            // If the shrunken board is no longer fully visible, Update pans the camera back toward
            // the player.
            if (!BoardBoundingBoxInViewport())
            {
                _findClosestSeenObject = true;
            }
            SoundController.Instance.PlayWallPlace();
        }

        /// <summary>
        /// Does work only when a reload was requested by CreateField and no reload is already in
        /// progress.
        /// </summary>
        public void AsyncReloadIconsPositions()
        {
            if (_asyncReloadIconsPositions || !_requireReloadIcons)
            {
                return;
            }
            _asyncReloadIconsPositions = true;
            if (_editIconBehavior != null)
            {
                UpdateEditIconPositions();
            }
        }

        private void UpdateEditIconPositions()
        {
            // Replaces the icons with a freshly computed list, then clears both flags so later
            // calls return early until another field widens the board.
            _editIconBehavior.ResetPositions(GetWallIconPositions());
            _asyncReloadIconsPositions = false;
            _requireReloadIcons = false;
        }

        private bool BoardBoundingBoxInViewport()
        {
            return CameraHelper.BoundingBoxInViewport(CameraViewportMargin, Int32RectArea.ToRectArea(PassageBoardInfo.Current.GetStaticSolidBoundingArea()));
        }

        /// <summary>
        /// The loaded LevelComplexInfo is kept on the level manager because saves and every later
        /// rebuild read its Level from there.
        /// </summary>
        protected virtual void LoadLevelAtStart()
        {
            _boardEditorLevelManagerBehavior.LevelComplexInfo = LevelLoader.Instance.GetLevelToEdit();
            boardBuilderBehavior.Build(_boardEditorLevelManagerBehavior.LevelComplexInfo.Level, BoardOperationMode.Edit, false);
        }

        /// <summary>
        /// Turns touch editing back on and the player controller off, unfollows the player using
        /// the editor clamp area, and centers the camera on the player only when the operation mode
        /// is Edit.
        /// </summary>
        private void SetEditMode()
        {
            _boardEditorTouchDispatcher.TouchPadDisabled = false;
            _boardEditorTouchDispatcher.AddTouchPadEvent();

            // set player controller to be deactivated!
            PlayerControllerActivityManager.Instance.Setup(false, false);
            // move camera position at player
            PassageBoardCameraBehavior.Current.UnfollowPlayer(ClampAreaType.Editor);

            if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Edit)
            {
                PassageBoardCameraBehavior.Current.CameraPositioner.SetPosition(PlayerBoardObjectBehavior.Current.Transform.position);
            }
        }

        private void InitBoardEditorTouchDispatcher()
        {
            // Needs _routeEditorBehavior to be fetched first, which is why Start calls this after
            // the GetComponent calls.
            _boardEditorTouchDispatcher = new EditorTouchDispatcher(this, Camera.main, _routeEditorBehavior);
        }

        #region Event handlers

        /// <summary>
        /// Keeps the price soar icon over the edited object while it moves.
        /// </summary>
        private void OnBoardObjectMoved(object sender, System.EventArgs e)
        {
            // move exit soar icon
            if (boardObjectInEditModePanelBehavior.BoardObjectInEditMode != null)
            {
                ObjectSoarValueBehavior.SetPosition(boardObjectInEditModePanelBehavior.BoardObjectInEditMode.Position);
                SoundController.Instance.PlayObjectMoved();
            }
        }

        /// <summary>
        /// Leaves editing and starts the approval run. Pending single actions are reset and a new
        /// one is declared, editing input is turned off, the player controller is enabled, the
        /// level is saved synchronously under the guid, and the board is rebuilt in EditApproval
        /// with the camera following the player.
        /// </summary>
        private void BoardEditorManagementEventAggregator_ApproveEditedLevelRequested(object sender, System.EventArgs e)
        {
            string guid = Guid.NewGuid().ToString();
            SingleActionRequestManager.Reset();
            SingleActionRequestManager.RequestDeclare(guid);

            // Setting Normal first clears any floor or wall icons and restores opacity before the
            // board is rebuilt.
            ObjectEditorMode = BoardObjectEditorMode.Normal;
            BoardEditorLevelApprovalManager.Instance.Reset();
            CloseRouteEditorIfOpen();
            DisableAndRevertIfErrorEditMode();

            // turn editor mode off
            _boardEditorTouchDispatcher.TouchPadDisabled = true;
            _boardEditorTouchDispatcher.RemoveTouchPadEvent();
            PlayerControllerActivityManager.Instance.Setup(true, true);

            SingleActionRequestManager.RequestExecute(guid, () =>
                _boardEditorLevelManagerBehavior.SaveOfflineEditLevelSync(Matrix.Elements));
            boardBuilderBehavior.Rebuild(_boardEditorLevelManagerBehavior.LevelComplexInfo.Level, BoardOperationMode.EditApproval, cameraFollowsPlayer: true);
            boardBuilderBehavior.RaiseBoardBuildDone();
        }

        /// <summary>
        /// Saves at once without declaring a single-action guid, unlike SaveLevel.
        /// </summary>
        public void SaveOfflineLevelSync()
        {
            _boardEditorLevelManagerBehavior.SaveOfflineEditLevelSync(Matrix.Elements);
        }

        /// <summary>
        /// Rebuilds for preview in EditPreview, then SetEditMode restores touch editing and the
        /// editor camera.
        /// </summary>
        private void BoardEditorManagementEventAggregator_PreviewEditedLevelRequested(object sender, System.EventArgs e)
        {
            ObjectEditorMode = BoardObjectEditorMode.Normal;
            CloseRouteEditorIfOpen();
            DisableAndRevertIfErrorEditMode();

            boardBuilderBehavior.Rebuild(_boardEditorLevelManagerBehavior.LevelComplexInfo.Level, BoardOperationMode.EditPreview, false);
            SetEditMode();
            boardBuilderBehavior.RaiseBoardBuildDone();
        }

        private void BoardEditorManagementEventAggregator_RestartAliveLevelRequested(object sender, System.EventArgs e)
        {
            // Rebuilds in whatever operation mode is current, with the camera following the
            // player.
            boardBuilderBehavior.Rebuild(_boardEditorLevelManagerBehavior.LevelComplexInfo.Level, BoardOperationInfo.Instance.BoardOperationMode, cameraFollowsPlayer: true);
        }

        private void BoardEditorManagementEventAggregator_StopAndLeaveAliveLevelRequested(object sender, System.EventArgs e)
        {
            // Returns from a live run to plain editing: rebuilds in Edit mode and restores the
            // editor input and camera.
            boardBuilderBehavior.Rebuild(_boardEditorLevelManagerBehavior.LevelComplexInfo.Level, BoardOperationMode.Edit, false);
            SetEditMode();
        }

        private void BoardEditorManagementEventAggregator_ExitFromEditorRequested(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Subscribed in SetFloorObjectConfig; recolors the floor and the menu's field sprites to
        /// the chosen surface type.
        /// </summary>
        private void OnFloorChange(object sender, EventArgs<FieldBoardObjectSurfaceType> e)
        {
            boardBuilderBehavior.ChangeFloorColor(e.Data);
            _boardEditorMenuUiBehavior.ResetSpriteFields(e.Data);
        }

        private void OnObjectRemoved(object sender, EventArgs<BoardObjectTypeId> e)
        {
            if (e.Data == BoardObjectTypeId.Portal)
            {
                PortalCountChange();
            }
        }

        /// <summary>
        /// Picks the first PortalBoardObjectType, in the order Enum.GetValues returns, that no
        /// portal on the board uses. If the values are A and B and a type-A portal exists, B is
        /// chosen; if every type is in use, PortalType becomes null.
        /// </summary>
        private void PortalCountChange()
        {
            PortalBoardObjectType? portalType = null;
            List<PortalBoardObjectBehavior> list = Matrix.Elements.ToList().SelectMany(x => x.Value.GetAllObjects())
                .Where(x => x.TypeId == BoardObjectTypeId.Portal).Select(x => x as PortalBoardObjectBehavior).ToList();
            foreach (PortalBoardObjectType portalEnumType in (PortalBoardObjectType[]) Enum.GetValues(typeof (PortalBoardObjectType)))
            {
                if (list.Count(x => x.PortalType == portalEnumType) == 0)
                {
                    portalType = portalEnumType;
                    break;
                }
            }
            _boardEditorMenuUiBehavior.PortalType = portalType;
        }

        /// <summary>
        /// Moves are written to the action history only during EditApproval.
        /// </summary>
        private void PlayerControlEventAggregator_MoveRequested(object sender, PlayerMoveRequestedEventArgs e)
        {
            if (BoardOperationInfo.Instance.BoardOperationMode != BoardOperationMode.EditApproval)
            {
                return;
            }
            _boardEditorLevelManagerBehavior.AddMoveToActionHistory(e.MoveRequest);
        }

        private void PlayerControlEventAggregator_StopRequested(object sender, PlayerStopRequestedEventArgs e)
        {
            // Stops are recorded only when the mode is EditApproval.
            if (BoardOperationInfo.Instance.BoardOperationMode != BoardOperationMode.EditApproval || BoardOperationMode.Edit == BoardOperationInfo.Instance.BoardOperationMode)
            {
                return;
            }
            _boardEditorLevelManagerBehavior.AddStopToActionHistory();
        }

        private void PlayerControlEventAggregator_TurnRequested(object sender, PlayerTurnRequestedEventArgs e)
        {
            if (BoardOperationInfo.Instance.BoardOperationMode != BoardOperationMode.EditApproval)
            {
                return;
            }
            _boardEditorLevelManagerBehavior.AddTurnToActionHistory(e.TurnRequest);
        }

        private void PlayerControlEventAggregator_ShootRequested(object sender, PlayerShootRequestedEventArgs e)
        {
            if (BoardOperationInfo.Instance.BoardOperationMode != BoardOperationMode.EditApproval)
            {
                return;
            }
            _boardEditorLevelManagerBehavior.AddShootToActionHistory(e.ShootRequest);
        }

        #endregion

        #region Route

        private void OnEditRouteStart(object sender, System.EventArgs e)
        {
            ObjectsTranslucent = true;//make not translucent only editing object

            // Only objects that implement IRouteObject get a route editor, initialized at their
            // board cell with their current route.
            IRouteObject routeObject = boardObjectInEditModePanelBehavior.BoardObjectInEditMode as IRouteObject;
            if (routeObject != null)
            {
                Int32Vector2 boardPosition = boardObjectInEditModePanelBehavior.BoardObjectInEditMode.Position
                    .WorldPositionToBoardPosition();
                _routeEditorBehavior.InitializeRoute(routeObject.RouteVector, boardPosition, Matrix);
                _routeEditorBehavior.StartEdit();
            }
        }

        private void OnEditRouteEnd(object sender, System.EventArgs e)
        {
            SaveRoute();
        }

        private void OnClearRoute(object sender, System.EventArgs e)
        {
            _routeEditorBehavior.Clear();
        }

        /// <summary>
        /// Clears the route editor before saving, so the route written is whatever GetRouteVector
        /// returns after Clear.
        /// </summary>
        private void SaveAndClearRoute()
        {
            _routeEditorBehavior.Clear();
            SaveRoute();
        }

        /// <summary>
        /// Writes the route to the object, then ends route editing and restores opacity.
        /// </summary>
        private void SaveRoute()
        {
            SetRoute();
            EditRouteEnd();
        }

        private void EditRouteEnd()
        {
            _routeEditorBehavior.EndEdit();
            ObjectsTranslucent = false;
        }

        private void BackToEditRoute()
        {
            // Hands control back to the edit panel's route editing with false.
            boardObjectInEditModePanelBehavior.EditRoute(false);
        }

        public void ResetRouteObjectFaceDirecion()
        {
            // Turns a route object to face the first direction of the route being edited.
            if (boardObjectInEditModePanelBehavior.BoardObjectInEditMode is IRouteObject)
            {
                UnityEngine.Vector2 direction = _routeEditorBehavior.GetFirstDirection();
                boardObjectInEditModePanelBehavior.BoardObjectInEditMode.FacingDirection.ChangeTo(direction);
            }
        }

        /// <summary>
        /// Sets the facing before the route, so the object faces along the route's first step.
        /// </summary>
        public void SetRoute()
        {
            IRouteObject routeObject = boardObjectInEditModePanelBehavior.BoardObjectInEditMode as IRouteObject;
            if (routeObject != null)
            {
                ResetRouteObjectFaceDirecion();
                routeObject.SetRoute(_routeEditorBehavior.GetRouteVector);
            }
        }

        /// <summary>
        /// An open route is kept only if it is valid for the object's current position; editing is
        /// ended either way.
        /// </summary>
        private void CloseRouteEditorIfOpen()
        {
            if (_routeEditorBehavior.InEditState)
            {
                if (_routeEditorBehavior.RouteCorrectForCurrentPosition())
                {
                    SetRoute();
                }
                EditRouteEnd();
            }
        }

        /// <summary>
        /// Saves asynchronously under a new guid. A newly built object that is upgraded right away
        /// has its DelayPayment cleared first.
        /// </summary>
        private void OnUpgradingObject(object sender, EventArgs<IBoardObject> e)
        {
            string guid = Guid.NewGuid().ToString();
            SingleActionRequestManager.RequestDeclare(guid);

            if (_isObjectCreating)
            {
                _isObjectCreating = false;
                boardObjectInEditModePanelBehavior.UpgradeBoardObjectBehavior.DelayPayment = 0;
            }
            SingleActionRequestManager.RequestExecute(guid, () => _boardEditorLevelManagerBehavior.SaveOfflineEditLevelAsync(Matrix.Elements));
        }

        /// <summary>
        /// Saves as OnUpgradingObject does; for an approved object it also writes the new level
        /// into the stored offline level and sets that level to play.
        /// </summary>
        private void OnUpgradedObject(object sender, EventArgs<IBoardObject> e)
        {
            OnUpgradingObject(sender, e);
            if (e.Data.IsApproved) //Object was approved: so upgrade the object level in the offline level
            {
                IUpgradableObject upgradableObject = e.Data as IUpgradableObject;

                LevelComplexInfo lcObj = GameManager.Instance.Level.GetOfflineLevel(
                    GameManager.Instance.Level.GetCurrentLevelIdToEdit());

                lcObj.Level.LevelDefinition.UpdageObjectLevel(upgradableObject.Guid, upgradableObject.Level);
                LevelLoader.Instance.SetLevelEditToPlay(lcObj);
            }
        }

        #endregion

        #region EditIcons

        /// <summary>
        /// Returns every position in the solid bounding area widened by 5 on each side that no
        /// matrix cell occupies. For an area spanning X 0 to 9, the scanned X range becomes -5 to
        /// 14.
        /// </summary>
        private List<Int32Vector2> GetWallIconPositions()
        {
            Int32RectArea area1 = PassageBoardInfo.Current.GetStaticSolidBoundingArea();
            Int32RectArea area = new Int32RectArea(area1.XMin - 5, area1.XMax + 5, area1.YMin - 5, area1.YMax + 5);
            List<Int32Vector2> blacklist = Matrix.Elements.Select(x => x.Position).ToList();
            List<Int32Vector2> whitelist = new List<Int32Vector2>();
            foreach (Int32Vector2 v in area.AllPositionRC())
            {
                // Occupied positions are excluded by a linear Contains over the list, once for
                // each scanned position.
                if (!blacklist.Contains(v))
                {
                    whitelist.Add(v);
                }
            }
            return whitelist;
        }

        #endregion

        /// <summary>
        /// Write-only; setting it applies Translucent to every object in every cell of the matrix.
        /// </summary>
        private bool ObjectsTranslucent
        {
            set
            {
                if (_objectsTranslucent != value)
                {
                    _objectsTranslucent = value;
                    Matrix.Elements.ToList().ForEach(x => x.Value.GetAllObjects().ToList().ForEach(y => y.Translucent(_objectsTranslucent)));
                }
            }
        }

        private void SetFloorObjectConfig(bool enable)
        {
            if (enable)
            {
                // The first field found serves as the sample object shown in the floor config
                // panel.
                IBoardObject field = Matrix.Elements.ToList().SelectMany(x => x.Value.GetAllObjects()).First(x => x.TypeId == BoardObjectTypeId.Field);

                FieldBoardObjectEditorBehavior editor = Ui.FloorObjectConfigUi;

                _boardEditorObjectConfigManager.SetActualBoardObjectEditor(editor);
                _boardEditorObjectConfigManager.Show(field);
                // Unsubscribing before subscribing keeps a single OnFloorChange handler when Floor
                // mode is entered more than once.
                editor.FloorColorChange -= OnFloorChange;
                editor.FloorColorChange += OnFloorChange;
            }
            else
            {
                _boardEditorObjectConfigManager.Disable();
            }
        }

        public bool BoardObjectInEditModeExists()
        {
            return boardObjectInEditModePanelBehavior.BoardObjectInEditMode != null;
        }

        /// <summary>
        /// True when both refer to the same object, including both being null, or when both are
        /// fields at the same position. Any field at the edited field's cell therefore counts as in
        /// edit mode.
        /// </summary>
        public virtual bool InEditMode(IBoardObject boardObject) { return boardObject == boardObjectInEditModePanelBehavior.BoardObjectInEditMode ||
                boardObject != null && 
                boardObjectInEditModePanelBehavior.BoardObjectInEditMode != null && 
                boardObject.TypeId == BoardObjectTypeId.Field && 
                boardObjectInEditModePanelBehavior.BoardObjectInEditMode.TypeId == BoardObjectTypeId.Field && 
                boardObject.Position == boardObjectInEditModePanelBehavior.BoardObjectInEditMode.Position; }
      
        /// <summary>
        /// First closes any object already being edited: it reverts errors, removes a new erroneous
        /// object, plays the soar animation, saves, and parks the panel under UIPanel. Then it
        /// attaches the panel to boardObject and sets up the route editor for it.
        /// </summary>
        public virtual void EnableEditMode(
            IBoardObject boardObject,
            bool newObject = false)
        {
            if (BoardObjectInEditModeExists())
            {
                string guid = Guid.NewGuid().ToString();
                SingleActionRequestManager.RequestDeclare(guid);

                boardObjectInEditModePanelBehavior.RevertIfError();
                if (boardObjectInEditModePanelBehavior.IsError && boardObjectInEditModePanelBehavior.IsNewObject)
                {
                    _boardEditorRemoveObjectBehavior.RemovedBoardObject(boardObjectInEditModePanelBehavior.IsNewObject);
                }

                // The lowercased type name is captured before BoardObjectInEditMode is cleared,
                // because the animation callbacks run later.
                string typeId = boardObjectInEditModePanelBehavior.BoardObjectInEditMode.TypeId.ToString().ToLower();

                // The first callback is the sold action and the second the bought one;
                // ObjectSoarValueBehavior decides which of them runs.
                ObjectSoarValueBehavior.StartAnimation(
                    () => { ObjectSoldAction(typeId); }, 
                    () => { ObjectBoughtAction(typeId); });

                boardObjectInEditModePanelBehavior.UpgradeBoardObjectBehavior.DelayPayment = 0;

                SingleActionRequestManager.RequestExecute(guid, () => _boardEditorLevelManagerBehavior.SaveOfflineEditLevelAsync(Matrix.Elements));

                boardObjectInEditModePanelBehavior.gameObject.transform.SetParent(UIPanel.transform);
                boardObjectInEditModePanelBehavior.Disable();
                boardObjectInEditModePanelBehavior.BoardObjectInEditMode = null;
                boardObjectInEditModePanelBehavior.gameObject.SetActive(false);
            }

            // boardObject must be non-null with a Behavior; an object without a center provider
            // gets a zero arrow offset.
            IBodyShapeCenterProvider centerProvider = boardObject.Behavior.GetComponent<IBodyShapeCenterProvider>();
            boardObjectInEditModePanelBehavior.gameObject.SetActive(true);
            boardObjectInEditModePanelBehavior.BoardObjectInEditMode = boardObject;
            boardObjectInEditModePanelBehavior.IsNewObject = newObject;

            boardObjectInEditModePanelBehavior.gameObject.transform.SetParent(boardObject.Behavior.transform);
            // The panel becomes a child of the object's transform and is scaled down to board
            // size.
            boardObjectInEditModePanelBehavior.gameObject.transform.localScale = new Vector3(0.008f, 0.008f,
                0.008f);
            boardObjectInEditModePanelBehavior.SetArrowsOffset(centerProvider == null ? Vector2.zero : centerProvider.Center);

            // While the edit panel is showing, a 0.18 viewport fraction is reserved as scrolling
            // margin; otherwise there is none.
            if (boardObjectInEditModePanelBehavior.EditPanelActive)
            {
                _boardEditorTouchDispatcher.ScrollingMargin = new RectArea(0f, 0f, 0.18f, 0f);
            }
            else
            {
                _boardEditorTouchDispatcher.ScrollingMargin = RectArea.Zero;
            }

            RectTransform rt = boardObjectInEditModePanelBehavior.gameObject.GetComponent<RectTransform>();
            // Centers the panel on its new parent object.
            rt.localPosition = Vector3.zero;

            IRouteObject routeObject = boardObjectInEditModePanelBehavior.BoardObjectInEditMode as IRouteObject;
            if (routeObject != null)
            {
                Int32Vector2 boardPosition = boardObjectInEditModePanelBehavior.BoardObjectInEditMode.Position.WorldPositionToBoardPosition();
                _routeEditorBehavior.InitializeRoute(routeObject.RouteVector, boardPosition, Matrix);
            }
            else
            {
                // Non-route objects leave no route editor state behind from the previous object.
                _routeEditorBehavior.Destroy();
            }
            _isObjectCreating = false;
        }

        private void ObjectBoughtAction(string typeId)
        {
            // Charges the soar value, tagged as an editor purchase of this object type.
            GameManager.Instance.Store.TakeCoins(ObjectSoarValueBehavior.Value, ResourceItemType.Editor, typeId);
            SoundController.Instance.PlayObjectBought();
        }

        private void ObjectSoldAction(string typeId)
        {
            // Refunds the soar value, tagged with the same editor resource type.
            GameManager.Instance.Store.GiveCoins(ObjectSoarValueBehavior.Value, ResourceItemType.Editor, typeId);
            SoundController.Instance.PlayObjectSold();
        }

        /// <summary>
        /// Reverts only erroneous changes. A new object that is still in error is removed instead
        /// of being closed normally.
        /// </summary>
        public virtual void DisableAndRevertIfErrorEditMode()
        {
            if (BoardObjectInEditModeExists())
            {
                boardObjectInEditModePanelBehavior.RevertIfError();
                if (boardObjectInEditModePanelBehavior.IsError && boardObjectInEditModePanelBehavior.IsNewObject)
                {
                    _boardEditorRemoveObjectBehavior.RemovedBoardObject(boardObjectInEditModePanelBehavior.IsNewObject);
                }
                else
                {
                    DisableEditMode();
                }
            }
        }

        /// <summary>
        /// Unlike the method above, reverts all changes made in this edit, not only erroneous ones.
        /// </summary>
        public virtual void DisableAndRevertEditMode()
        {
            if (BoardObjectInEditModeExists())
            {
                boardObjectInEditModePanelBehavior.RevertChanges();
                if (boardObjectInEditModePanelBehavior.IsError && boardObjectInEditModePanelBehavior.IsNewObject)
                {
                    _boardEditorRemoveObjectBehavior.RemovedBoardObject(boardObjectInEditModePanelBehavior.IsNewObject);
                }
                else
                {
                    DisableEditMode();
                }
            }
        }

        /// <summary>
        /// Callers must ensure an object is in edit mode, since its TypeId is read. It plays the
        /// pay or refund animation, parks and hides the panel, disables the config panel and saves
        /// asynchronously.
        /// </summary>
        private void DisableEditMode()
        {
            string guid = Guid.NewGuid().ToString();
            SingleActionRequestManager.RequestDeclare(guid);

            string typeId =
                boardObjectInEditModePanelBehavior.BoardObjectInEditMode.TypeId.ToString().ToLower();
            ObjectSoarValueBehavior.StartAnimation(() => { ObjectSoldAction(typeId); }, () => { ObjectBoughtAction(typeId); });

            boardObjectInEditModePanelBehavior.UpgradeBoardObjectBehavior.DelayPayment = 0;

            boardObjectInEditModePanelBehavior.gameObject.transform.SetParent(UIPanel.transform);
            boardObjectInEditModePanelBehavior.Disable();
            boardObjectInEditModePanelBehavior.BoardObjectInEditMode = null;
            boardObjectInEditModePanelBehavior.gameObject.SetActive(false);
            _boardEditorObjectConfigManager.Disable();

            SingleActionRequestManager.RequestExecute(guid, () => _boardEditorLevelManagerBehavior.SaveOfflineEditLevelAsync(Matrix.Elements));
            SoundController.Instance.PlayRelease();
        }

        /// <summary>
        /// Saves asynchronously through the single-action manager under a fresh guid.
        /// </summary>
        public void SaveLevel()
        {
            string guid = Guid.NewGuid().ToString();
            SingleActionRequestManager.RequestDeclare(guid);

            SingleActionRequestManager.RequestExecute(guid, () => _boardEditorLevelManagerBehavior.SaveOfflineEditLevelAsync(Matrix.Elements));
        }

        /// <summary>
        /// Called from the ObjectEditorMode setter on every switch away from Floor.
        /// </summary>
        private void OnFloorToolDeselected()
        {
            MainStoryEventAggregator.RaiseFloorToolDeselected();
        }
    }
}
