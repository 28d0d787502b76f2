/*
 * Turns touch pad gestures in the board editor into editing actions by driving a state machine.
 * Gesture events from the touch pad recognizer set the recognizing and interrupted flags. Each
 * frame, Update first converts the touch location into a TouchPadTouch record and then steps the
 * machine, whose transition predicates read that record, the object editor mode and the route
 * editor state. Returning to Waiting after a release treats the touch as a tap that selects or
 * deselects objects, then clears the record. Other states select and drag objects with edge
 * scrolling, enable camera movement, draw routes, or add and remove fields, saving the level when
 * the field or wall states end.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardEditor
{
    using System;
    using System.Linq;

    using Passage.Assets.Scripts.PassageBoard.CameraWork;
    using Passage.Assets.Scripts.PassageBoard.CameraWork.Input;
    using Passage.Assets.Scripts.StateMachine;
    using Passage.Assets.Scripts.UI.Base;

    using UnityEngine;

    public class EditorTouchDispatcher
    {
        private readonly RouteEditorBehavior _routeEditorBehavior;
        private readonly BoardEditorBehvior _boardEditorBehavior;

        /// <summary>
        /// Built lazily by the TouchPadDisabled setter from the pinch and touch pad recognizers,
        /// and shared by whichever camera manipulator is active.
        /// </summary>
        private ICameraInput[] _cameraInputs;
        private IExecutorCameraManipulatorInput _executorCameraManipulatorInput;
        /// <summary>
        /// Only one of the two manipulators exists after the setter runs; switching modes releases
        /// the other and sets it to null.
        /// </summary>
        private EditorCameraManipulator _editorCameraManipulator;
        private ExecutorCameraManipulator _executorCameraManipulator;
        private readonly Camera _camera;
        
        /// <summary>
        /// Starts false, so Update does nothing until TouchPadDisabled is set to false.
        /// </summary>
        private bool _touchPadEnabled;
        private TKTouchPadRecognizer _touchPadRecognizer;
        private TKPinchRecognizer _pinchRecognizer;
        /// <summary>
        /// Set when the touch pad recognizer fires its recognized event and cleared on complete, on
        /// interrupt outside MovingBoardObject, on a failed field creation or when the route dialog
        /// opens; a false value with a live touch record sends the machine back to Waiting.
        /// </summary>
        private bool _touchPadRecognizing;
        /// <summary>
        /// While true, TouchPadMoveBoardObject ignores finger movement; recognized and complete
        /// events reset it.
        /// </summary>
        private bool _touchPadInterrupted;
        private StateMachine _touchPadStateMachine;
        /// <summary>
        /// Per-gesture record: created on the first recognized frame and set to null by
        /// WaitingStateBegin or when the state machine throws.
        /// </summary>
        private TouchPadTouch _touchPadTouch;
        /// <summary>
        /// Cleared by the long-press predicates when a hold selects something, so the following
        /// release does not deselect in WaitingStateBegin, which sets it back to true.
        /// </summary>
        private bool _canUnselectBoardObject;

        /// <summary>
        /// The recognizers must exist before the state machine is built, because building it runs
        /// the machine and its predicates use the touch pad recognizer's flags.
        /// </summary>
        public EditorTouchDispatcher(BoardEditorBehvior boardEditorBehavior, Camera camera, RouteEditorBehavior routeEditorBehavior)
        {
            _boardEditorBehavior = boardEditorBehavior;
            _camera = camera;
            _routeEditorBehavior = routeEditorBehavior;
            
            InitAllTouchRecognizers();
            SetupTouchPadStateMachine();
        }

        protected virtual BoardEditorBehvior BoardEditorBehavior
        {
            get { return this._boardEditorBehavior; }
        }

        public RectArea ScrollingMargin { get; set; }

        protected virtual Camera Camera
        {
            get { return this._camera; }
        }

        private UiManager Ui
        {
            get { return UiManager.Instance; }
        }

        /// <summary>
        /// Setting false creates the editor manipulator and releases any executor manipulator;
        /// setting true does the reverse. Because Update returns early while disabled, every state
        /// callback that uses _editorCameraManipulator runs only after that manipulator has been
        /// created.
        /// </summary>
        public bool TouchPadDisabled
        {
            get { return !this._touchPadEnabled; }
            set
            {
                this._touchPadEnabled = !value;
                if(this._cameraInputs == null)
                    this._cameraInputs = CameraInputsFactory.CreateWithExternalRecognizers(this._pinchRecognizer, this._touchPadRecognizer);
                
                if(this._executorCameraManipulatorInput == null)
                    this._executorCameraManipulatorInput = CameraInputsFactory.CreateExecutorCameraManipulatorInput();

                if(this._touchPadEnabled)
                {
                    if(this._editorCameraManipulator == null)
                        this._editorCameraManipulator = new EditorCameraManipulator(this._cameraInputs);
                    
                    if(this._executorCameraManipulator != null)
                    {
                        this._executorCameraManipulator.Release();
                        this._executorCameraManipulator = null;
                    }
                }
                else
                {
                    if(this._executorCameraManipulator == null)
                        this._executorCameraManipulator = new ExecutorCameraManipulator(this._cameraInputs, this._executorCameraManipulatorInput);
                    if(this._editorCameraManipulator != null)
                    {
                        this._editorCameraManipulator.Release();
                        this._editorCameraManipulator = null;
                    }
                }
            }
        }

        /// <summary>
        /// The touch record is refreshed before the machine steps, so transition checks and state
        /// updates see this frame's finger position.
        /// </summary>
        public void Update()
        {
            if(this.TouchPadDisabled)
                return;

            this.ObserveTouchPad();
            
            try
            {
                this._touchPadStateMachine.Update();
            }
            catch (Exception e)
            {
                // Drops the record so the next gesture starts fresh instead of reusing a
                // half-processed touch, then rethrows the original exception.
                this.DestroyTouchPadTouch();
                throw;
            }
        }

        /// <summary>
        /// Unsubscribes the handlers and unregisters both recognizers from TouchKit so that none of
        /// them keep calling into this instance.
        /// </summary>
        public void OnDestory()
        {
            this.RemoveTouchPadEvent();
            if (this._editorCameraManipulator != null) this._editorCameraManipulator.Release();
            if (this._executorCameraManipulator != null) this._executorCameraManipulator.Release();
            TouchKit.removeGestureRecognizer(this._touchPadRecognizer);
            TouchKit.removeGestureRecognizer(this._pinchRecognizer);
        }

        protected virtual void ObserveTouchPad()
        {
            if(!this._touchPadRecognizing)
                return;

            // The screen position becomes a world point; movingLocal is that point relative to the
            // camera, and the Vector3 to Vector2 parameters drop the z component.
            Vector3 movingGlobal = this.Camera.ScreenToWorldPoint((Vector3)this._touchPadRecognizer.touchLocation());
            Vector3 movingLocal = movingGlobal - this.Camera.transform.position;

            // On the first frame the record is created and immediately updated with the same
            // values.
            if(this._touchPadTouch == null)
                this.CreateTouchPadTouch(movingLocal, movingGlobal);

            this.UpdateTouchPadTouch(movingLocal, movingGlobal);
        }

        protected void CreateTouchPadTouch(Vector2 value, Vector2 position)
        {
            this._touchPadTouch = new TouchPadTouch();
            this._touchPadTouch.Init(value, position);
        }

        protected void UpdateTouchPadTouch(Vector2 value, Vector2 position)
        {
            this._touchPadTouch.Update(value, position);
        }

        protected void DestroyTouchPadTouch()
        {
            this._touchPadTouch = null;
        }

        protected virtual void InitAllTouchRecognizers()
        {
            this.InitTouchPadRecognizer();
            this.InitPinchRecognizer();
        }

        protected virtual void InitTouchPadRecognizer()
        {
            // The recognizer covers the whole design-time resolution rectangle, so a touch
            // anywhere on screen counts.
            this._touchPadRecognizer = new TKTouchPadRecognizer(
                    new TKRect(0, 0, TouchKit.instance.designTimeResolution.x, TouchKit.instance.designTimeResolution.y),
                    true,
                    false);

            this.AddTouchPadEvent();

            TouchKit.addGestureRecognizer(this._touchPadRecognizer);
        }

        protected virtual void InitPinchRecognizer()
        {
            this._pinchRecognizer = new TKPinchRecognizer();
            TouchKit.addGestureRecognizer(this._pinchRecognizer);
        }

        private void touchPadRecognizer_gestureRecognizedEvent(TKTouchPadRecognizer obj)
        {
            this._touchPadRecognizing = true;
            this._touchPadInterrupted = false;
        }

        private void touchPadRecognizer_gestureCompleteEvent(TKTouchPadRecognizer obj)
        {
            this._touchPadRecognizing = false;
            this._touchPadInterrupted = false;
        }

        /// <summary>
        /// While an object is being dragged the gesture keeps running, but the interrupted flag
        /// freezes the object's position until a new recognized or complete event arrives.
        /// </summary>
        private void touchPadRecognizer_gestureInterruptEvent(TKTouchPadRecognizer obj)
        {
            this._touchPadInterrupted = true;

            if((EditorTouchDispatcherState)this._touchPadStateMachine.CurrentState.Id != EditorTouchDispatcherState.MovingBoardObject)
                this._touchPadRecognizing = false;
        }

        public void RemoveTouchPadEvent()
        {
            this._touchPadRecognizer.gestureRecognizedEvent -= this.touchPadRecognizer_gestureRecognizedEvent;
            this._touchPadRecognizer.gestureCompleteEvent -= this.touchPadRecognizer_gestureCompleteEvent;
            this._touchPadRecognizer.gestureInterruptEvent -= this.touchPadRecognizer_gestureInterruptEvent;
        }

        public void AddTouchPadEvent()
        {
            // Removing first keeps repeated calls from subscribing each handler twice; removing a
            // handler that was never added does nothing.
            this.RemoveTouchPadEvent();

            this._touchPadRecognizer.gestureRecognizedEvent += this.touchPadRecognizer_gestureRecognizedEvent;
            this._touchPadRecognizer.gestureCompleteEvent += this.touchPadRecognizer_gestureCompleteEvent;
            this._touchPadRecognizer.gestureInterruptEvent += this.touchPadRecognizer_gestureInterruptEvent;
        }

        protected virtual void SetupTouchPadStateMachine()
        {
            var builder = new StateMachineBuilder(new TransitionFactory());

            // Arguments follow the order id, begin, update, end callbacks, and the same convention
            // holds for every state below.
            State waitingState = builder.CreateState(EditorTouchDispatcherState.Waiting, this.WaitingStateBegin, null, null);
            State detectingState = builder.CreateState(EditorTouchDispatcherState.Detecting);

            State holdingBoardObjectState = builder.CreateState(EditorTouchDispatcherState.HoldingBoardObject, 
                this.HoldingBoardObjectStateBegin, this.HoldingBoardObjectStateUpdate, null);
            
            State holdingCameraState = builder.CreateState(EditorTouchDispatcherState.HoldingCamera, this.HoldingCameraStateBegin, null, this.HoldingCameraStateEnd);
            
            State movingBoardObjectState = builder.CreateState(EditorTouchDispatcherState.MovingBoardObject, null, this.MovingBoardObjectStateUpdate, null);
            State jumpMovingBoardObjectState = builder.CreateState(EditorTouchDispatcherState.JumpMovingBoardObject, null, this.MovingBoardObjectStateUpdate, null);
            
            State movingCameraState = builder.CreateState(EditorTouchDispatcherState.MovingCamera, this.MovingCameraStateBegin, null, this.MovingCameraStateEnd);
            State drawingRouteState = builder.CreateState(EditorTouchDispatcherState.DrawingRoute, null, this.DrawingRouteStateUpdate, null);
            // The update step is also passed as the begin callback, so a field is attempted at the
            // first touched cell on entry as well as on every later frame.
            State creatingFieldsState = builder.CreateState(EditorTouchDispatcherState.CreatingFields, this.CreatingFieldsStateUpdate, this.CreatingFieldsStateUpdate, 
                this.CreatingFieldsStateEnd);
            
            State creatingWallsState = builder.CreateState(EditorTouchDispatcherState.CreatingWalls, this.CreatingWallsStateUpdate, this.CreatingWallsStateUpdate, 
                this.CreatingWallsStateEnd);

            // A gesture leaves Detecting by the cell and mode it starts on: the object in edit
            // leads to holding that object, a route-drawable node leads to drawing the route, an
            // empty cell in Floor mode leads to creating fields, a board cell in Wall mode leads
            // to removing fields, and most other cases lead to holding the camera.
            builder.AddTransition(waitingState, detectingState, this.CanSwitchFromWaitingToDetecting);
            builder.AddTransition(detectingState, holdingBoardObjectState, this.CanSwitchFromDetectingToHoldingBoardObject);
            builder.AddTransition(detectingState, holdingCameraState, this.CanSwitchFromDetectingToHoldingCamera);
            builder.AddTransition(detectingState, drawingRouteState, this.CanSwitchFromDetectingToDrawingRoute);

            // From either holding state, movement or a stationary long press decides whether the
            // gesture becomes a drag, a camera move or a new selection.
            builder.AddTransition(holdingBoardObjectState, movingBoardObjectState, this.CanSwitchFromHoldingBoardObjectToMovingBoardObject);
            builder.AddTransition(holdingCameraState, jumpMovingBoardObjectState, this.CanSwitchFromHoldingCameraToJumpMovingBoardObject);

            builder.AddTransition(holdingCameraState, movingCameraState, this.CanSwitchFromHoldingCameraToMovingCamera);

            builder.AddTransition(holdingBoardObjectState, holdingBoardObjectState, this.CanSwitchFromHoldingBoardObjectToHoldingBoardObject);
            builder.AddTransition(holdingCameraState, holdingBoardObjectState, this.CanSwitchFromHoldingCameraToHoldingBoardObject);

            builder.AddTransition(detectingState, creatingFieldsState, this.CanSwitchFromDetectingToCreatingFields);
            builder.AddTransition(detectingState, creatingWallsState, this.CanSwitchFromDetectingToCreatingWalls);
            
            // Any state falls back to Waiting once the touch is released while a record still
            // exists; WaitingStateBegin then treats it as a tap in Edit mode and clears the record.
            builder.AddAnyStateTransition(waitingState, this.CanSwitchFromAnyToWaiting);

            // Run starts the machine; if that enters Waiting before any touch exists,
            // WaitingStateBegin only resets the unselect flag.
            this._touchPadStateMachine = builder.GetStateMachine();
            this._touchPadStateMachine.Run();
        }

        /// <summary>
        /// Evaluates a finished gesture as a tap only in Edit operation mode and only if a record
        /// exists; a moved touch counts as a drag and triggers none of the tap actions.
        /// </summary>
        protected virtual void WaitingStateBegin()
        {
            if(this._touchPadTouch != null && BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Edit)
            {
                IBoardObject touchedObject = TouchedBoardObject();

                // Tapping a stationary non-field object while in Floor or Wall mode switches back
                // to Normal, which lets the selection branch below run in the same call.
                if(this.BoardEditorBehavior.ObjectEditorMode != BoardObjectEditorMode.Normal 
                    && touchedObject != null
                    && touchedObject.TypeId != BoardObjectTypeId.Field
                    && !this._touchPadTouch.Moved)
                        this.BoardEditorBehavior.ObjectEditorMode = BoardObjectEditorMode.Normal;
    
                if (!this._touchPadTouch.Moved 
                    && !this._routeEditorBehavior.InEditState 
                    && this.BoardEditorBehavior.ObjectEditorMode == BoardObjectEditorMode.Normal)
                {
                    if(touchedObject != null 
                        && !this.BoardEditorBehavior.InEditMode(touchedObject) 
                        && touchedObject.TypeId != BoardObjectTypeId.Field)
                    {
                        // When the edit panel reports an error, the newly tapped object is
                        // selected only if the object in edit lies on a different cell from the
                        // tap.
                        if(!BoardEditorBehavior.boardObjectInEditModePanelBehavior.IsError || 
                           BW.WorldPositionToBoardPosition(BoardEditorBehavior.boardObjectInEditModePanelBehavior.BoardObjectInEditMode.Behavior.transform.position) != TouchBoardPosition())
                        {
                            this.BoardEditorBehavior.EnableEditMode(touchedObject);
                        }
                    }
                    else if(this._canUnselectBoardObject)
                    {
                        // Reached for a tap on empty space, a field or the object already in edit,
                        // unless a long press earlier in this gesture cleared the unselect flag.
                        this.BoardEditorBehavior.DisableAndRevertIfErrorEditMode();
                    }
                    
                }
                else if (!this._touchPadTouch.Moved && this._routeEditorBehavior.InEditState)
                    this._routeEditorBehavior.RouteUpdate(this.TouchBoardPosition());
            }
            // Clearing the record here also makes CanSwitchFromAnyToWaiting false, so the
            // any-state transition does not fire again.
            this.DestroyTouchPadTouch();
            this._canUnselectBoardObject = true;
        }

        /// <summary>
        /// With nothing in edit, the touched object is selected; a different object replaces the
        /// current one under the same error-panel rule as in WaitingStateBegin.
        /// </summary>
        protected virtual void HoldingBoardObjectStateBegin()
        {
            IBoardObject boardObject = TouchedBoardObject();
            
            if(boardObject == null)
                return;
            
            if(!this.BoardEditorBehavior.BoardObjectInEditModeExists())
            {
                this.BoardEditorBehavior.EnableEditMode(boardObject);
                return;
            }

            if(boardObject != this.BoardEditorBehavior.boardObjectInEditModePanelBehavior.BoardObjectInEditMode)
            {
                if(!BoardEditorBehavior.boardObjectInEditModePanelBehavior.IsError 
                   || BW.WorldPositionToBoardPosition(BoardEditorBehavior.boardObjectInEditModePanelBehavior.BoardObjectInEditMode.Behavior.transform.position) != TouchBoardPosition())
                {
                    this.BoardEditorBehavior.EnableEditMode(boardObject);
                }
            }
        }

        protected virtual void HoldingBoardObjectStateUpdate()
        {
            // НА слуйчай перемещения по тапу в новую позицию. 
            // Этот момент сделан в аналогии с движением камеры. 
            this.TouchPadMoveBoardObject();
        }

        protected virtual void HoldingCameraStateBegin()
        {
            this._editorCameraManipulator.EnableMove();
        }

        protected virtual void HoldingCameraStateEnd()
        {
            this._editorCameraManipulator.DisableMove();
        }

        private void DrawingRouteStateUpdate()
        {
            this._routeEditorBehavior.RouteUpdate(this.TouchBoardPosition());
        }

        /// <summary>
        /// Only an explicit false from CreateField stops the gesture; true and null keep creating
        /// on later frames. Clearing the recognizing flag lets the any-state transition end the
        /// state, which runs CreatingFieldsStateEnd.
        /// </summary>
        private void CreatingFieldsStateUpdate()
        {
            if (!this._touchPadRecognizing)
                return;

            bool? result = this.BoardEditorBehavior.CreateField(this.TouchBoardPosition());

            if (result == false)
                this._touchPadRecognizing = false;
        }

        /// <summary>
        /// Runs once per gesture, so icon reload and level save happen after the whole stroke
        /// rather than per cell.
        /// </summary>
        private void CreatingFieldsStateEnd()
        {
            this.BoardEditorBehavior.AsyncReloadIconsPositions();
            this.BoardEditorBehavior.SaveLevel();
        }

        /// <summary>
        /// Removes whatever TouchedBoardObject returns under the finger each frame; that is null
        /// when there is no record or the cell is off the board.
        /// </summary>
        private void CreatingWallsStateUpdate()
        {
            this.BoardEditorBehavior.RemoveField(this.TouchedBoardObject());
        }

        private void CreatingWallsStateEnd()
        {
            this.BoardEditorBehavior.SaveLevel();
        }

        /// <summary>
        /// Viewport coordinates run from 0 to 1. With CameraViewportMargin.XMin 0.05 and
        /// ScrollingMargin.XMin 0.1, a finger at x 0.1 is below 0.15, so xd is -1 and the camera
        /// scrolls left.
        /// </summary>
        protected virtual void MovingBoardObjectStateUpdate()
        {
            // Рассчитываем смещения объекта, если он находится в краях экрана
            this.TouchPadMoveBoardObject();
            Vector3 vp = Camera.main.WorldToViewportPoint(this._touchPadTouch.Position);
            
            float xd = 0;
            float yd = 0;

            if(vp.x < BoardEditorBehvior.CameraViewportMargin.XMin + this.ScrollingMargin.XMin)
                xd = -1f;
            else if(vp.x > 1f - BoardEditorBehvior.CameraViewportMargin.XMax - this.ScrollingMargin.XMax)
                xd = 1f;
            
            if(vp.y < BoardEditorBehvior.CameraViewportMargin.YMin + this.ScrollingMargin.YMin)
                yd = -1f;
            else if(vp.y > 1f - BoardEditorBehvior.CameraViewportMargin.YMax - this.ScrollingMargin.YMax)
                yd = 1f;
    
            Vector2 pointDelta = new Vector2(xd, yd);

            // Each axis moves 6 units per second. At 60 frames per second, deltaTime is about
            // 0.0167, giving about 0.1 units per frame.
            PassageBoardCameraBehavior.Current.MoveCamera(pointDelta * 6 * Time.deltaTime, BoardEditorBehvior.CameraViewportMargin);
        }

        protected virtual void MovingCameraStateBegin()
        {
            this._editorCameraManipulator.EnableMove();
        }

        protected virtual void MovingCameraStateEnd()
        {
            this._editorCameraManipulator.DisableMove();
        }

        protected virtual bool CanSwitchFromWaitingToDetecting()
        {
            return this._touchPadRecognizing;
        }

        protected virtual bool CanSwitchFromDetectingToHoldingBoardObject()
        {
            // True only when the finger lands on the cell of the object already in edit, in Normal
            // object mode, outside route editing and in Edit operation mode. Short-circuiting
            // keeps BoardObjectInEditMode from being read when nothing is in edit.
            return this.BoardEditorBehavior.BoardObjectInEditModeExists() && 
                   BW.WorldPositionToBoardPosition(BoardEditorBehavior.boardObjectInEditModePanelBehavior.BoardObjectInEditMode.Behavior.transform.position) == TouchBoardPosition() &&
                   !this._routeEditorBehavior.InEditState && 
                   this.BoardEditorBehavior.ObjectEditorMode == BoardObjectEditorMode.Normal &&
                   BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Edit;
        }

        protected virtual bool CanSwitchFromDetectingToHoldingCamera()
        {
            IBoardObject touchedObject = TouchedBoardObject();
            var boardPosition = this.TouchBoardPosition();
            bool inRangeBoardPosition = this.BoardEditorBehavior.Matrix.InRange(boardPosition);

            // Never true together with the holding-object case. In Floor mode it covers on-board
            // cells and leaves off-board cells to CreatingFields; in Wall mode it covers off-board
            // cells and cells topped by a non-field object.
            return !this.CanSwitchFromDetectingToHoldingBoardObject() &&
                   (
                       (!this._routeEditorBehavior.InEditState 
                         && this.BoardEditorBehavior.ObjectEditorMode == BoardObjectEditorMode.Normal) ||
                       (
                           this._routeEditorBehavior.InEditState 
                           && boardPosition != this._routeEditorBehavior.ActiveNode
                       ) ||
                       (
                           this.BoardEditorBehavior.ObjectEditorMode == BoardObjectEditorMode.Floor 
                           && inRangeBoardPosition
                       ) ||
                       (
                           this.BoardEditorBehavior.ObjectEditorMode == BoardObjectEditorMode.Wall 
                           && (!inRangeBoardPosition || 
                               (
                                   touchedObject != null && 
                                   !(touchedObject.TypeId == BoardObjectTypeId.Field)
                               )
                           )
                       )
                   );
        }

        /// <summary>
        /// Route drawing takes over only for nodes the route editor says can be drawn from the
        /// current cell.
        /// </summary>
        protected virtual bool CanSwitchFromDetectingToDrawingRoute()
        {
            return this._routeEditorBehavior.InEditState && this._routeEditorBehavior.IsPossibleNodesToDraw(this.TouchBoardPosition());
        }

        protected virtual bool CanSwitchFromDetectingToCreatingFields()
        {
            return 
                !this.CanSwitchFromDetectingToHoldingBoardObject() &&
                this.BoardEditorBehavior.ObjectEditorMode == BoardObjectEditorMode.Floor &&
                !this.BoardEditorBehavior.Matrix.InRange(this.TouchBoardPosition());
        }

        protected virtual bool CanSwitchFromDetectingToCreatingWalls()
        {
            return 
                !this.CanSwitchFromDetectingToHoldingBoardObject() &&
                this.BoardEditorBehavior.ObjectEditorMode == BoardObjectEditorMode.Wall &&
                this.BoardEditorBehavior.Matrix.InRange(this.TouchBoardPosition());
        }

        protected virtual bool CanSwitchFromHoldingBoardObjectToMovingBoardObject()
        {
            return this._touchPadTouch != null && this._touchPadTouch.Moved && !this._routeEditorBehavior.InEditState 
                && this.BoardEditorBehavior.ObjectEditorMode == BoardObjectEditorMode.Normal;
        }

        /// <summary>
        /// A stationary long press on a field cell starts a jump move; like the other long-press
        /// predicates, evaluating it also clears the unselect flag as a side effect.
        /// </summary>
        protected virtual bool CanSwitchFromHoldingCameraToJumpMovingBoardObject()
        {
            if(this._touchPadTouch == null || this._routeEditorBehavior.InEditState || this.BoardEditorBehavior.ObjectEditorMode != BoardObjectEditorMode.Normal)
                return false;

            if(!this._touchPadTouch.Moved && this._touchPadTouch.Holding)
            {
                IBoardObject touchedBoardObject = TouchedBoardObject();

                if(touchedBoardObject != null && touchedBoardObject.TypeId == BoardObjectTypeId.Field)
                {
                    // Если не требуется совершать определённые действия из состравнения типов.
                    this._canUnselectBoardObject = false;
                    return true;
                }
            }

            return false;
        }

        protected virtual bool CanSwitchFromHoldingCameraToMovingCamera()
        {
            return this._touchPadTouch != null && this._touchPadTouch.Moved;
        }

        /// <summary>
        /// A stationary long press on an object not in edit mode uses the self-transition on
        /// HoldingBoardObject, so holding a second object moves the selection to it.
        /// </summary>
        protected virtual bool CanSwitchFromHoldingBoardObjectToHoldingBoardObject()
        {
            if(this._routeEditorBehavior.InEditState || this.BoardEditorBehavior.ObjectEditorMode != BoardObjectEditorMode.Normal)
                return false;

            if(this._touchPadTouch == null)
                return false;

            if(!this._touchPadTouch.Moved && this._touchPadTouch.Holding)
            {
                IBoardObject touchedBoardObject = TouchedBoardObject();

                if(touchedBoardObject != null && !this.BoardEditorBehavior.InEditMode(touchedBoardObject))
                {
                    // Если не требуется совершать определённые действия из состравнения типов.
                    this._canUnselectBoardObject = false;
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Walls and fields cannot be picked up from a camera hold, and EditPreview blocks the
        /// switch entirely.
        /// </summary>
        protected virtual bool CanSwitchFromHoldingCameraToHoldingBoardObject()
        {
            if(this._routeEditorBehavior.InEditState 
               || this.BoardEditorBehavior.ObjectEditorMode != BoardObjectEditorMode.Normal 
               || BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.EditPreview )
                return false;

            if(this._touchPadTouch == null)
                return false;

            if(!this._touchPadTouch.Moved && this._touchPadTouch.Holding)
            {
                IBoardObject touchedBoardObject = TouchedBoardObject();

                if (touchedBoardObject != null 
                    && touchedBoardObject.TypeId != BoardObjectTypeId.Field 
                    && touchedBoardObject.TypeId != BoardObjectTypeId.Wall)
                {
                    // Если не требуется совершать определённые действия из состравнения типов.
                    this._canUnselectBoardObject = false;
                    return true;
                }
            }
            
            return false;
        }

        protected virtual bool CanSwitchFromAnyToWaiting()
        {
            return !this._touchPadRecognizing && this._touchPadTouch != null;
        }


        /// <summary>
        /// Returns the last object in the touched cell's list; an in-range cell with an empty list
        /// would make Last throw.
        /// </summary>
        protected IBoardObject TouchedBoardObject()
        {
            if(this._touchPadTouch == null)
                return null;

            Int32Vector2 boardPosition = TouchBoardPosition();

            if(this.BoardEditorBehavior.Matrix.InRange(boardPosition))
            {
                return this.BoardEditorBehavior.Matrix[boardPosition].Last();
            }

            return null;
        }

        /// <summary>
        /// Requires a live touch record; callers check for null first or run only in states where a
        /// record exists.
        /// </summary>
        protected Int32Vector2 TouchBoardPosition()
        {
            return BW.WorldPositionToBoardPosition(this._touchPadTouch.Position);
        }
        
        /// <summary>
        /// Remembers the last cell a move was attempted to, so each new cell is processed once
        /// instead of on every frame.
        /// </summary>
        private Int32Vector2 BoardPositionMoveTarget { get; set; }
        protected virtual void TouchPadMoveBoardObject()
        {
            if(!this.BoardEditorBehavior.BoardObjectInEditModeExists())
                return;
            
            // Если наблюдается прерывание, то это что-то очень нежелательное, поэтому не рассматриваем этот случай
            if(this._touchPadInterrupted)
                return;

            var source = BW.WorldPositionToBoardPosition(BoardEditorBehavior.boardObjectInEditModePanelBehavior.BoardObjectInEditMode.Behavior.transform.position);

            // An object in edit that sits off the board is never moved by touch.
            if(!this.BoardEditorBehavior.Matrix.InRange(source))
                return;

            var target = BW.WorldPositionToBoardPosition(this._touchPadTouch.Position);
            if(target == this.BoardPositionMoveTarget)
                return;

            this.BoardPositionMoveTarget = BW.WorldPositionToBoardPosition(this._touchPadTouch.Position);
            if(source != this.BoardPositionMoveTarget)
            {
                // When the new cell does not fit the route and the warning is enabled, the move
                // waits on the dialog, which receives MoveBoardObject as a callback.
                if(!this._routeEditorBehavior.RouteCorrectForPosition(this.BoardPositionMoveTarget) &&
                    GameManagment.GameManager.Instance.Options.IsModalWindowToShow(GameManagment.Enums.ModalWindowDontShowAgainType.MoveObjectOutsideRoute))
                {
                    Ui.ShowObjectOutsideRouteUi(null, MoveBoardObject);
                    // Ends the gesture so the drag stops while the dialog is open.
                    this._touchPadRecognizing = false;
                    return;
                }

                MoveBoardObject();
            }
        }

        /// <summary>
        /// Reads the source again because it may run later from the dialog; if the object is
        /// already on the target cell, nothing happens.
        /// </summary>
        private void MoveBoardObject()
        {
            var source = BW.WorldPositionToBoardPosition(BoardEditorBehavior.boardObjectInEditModePanelBehavior.BoardObjectInEditMode.Behavior.transform.position);
            if(source != this.BoardPositionMoveTarget)
            {
                // The route is updated first, then the facing direction is reset, then the object
                // is moved, and finally the route is reapplied with SetRoute.
                this._routeEditorBehavior.SetObjectPosition(this.BoardPositionMoveTarget);
                this.BoardEditorBehavior.ResetRouteObjectFaceDirecion();
                this.BoardEditorBehavior.boardObjectInEditModePanelBehavior.MoveBoardObject(this.BoardPositionMoveTarget);

                this.BoardEditorBehavior.SetRoute();
            }
        }
    }
}
