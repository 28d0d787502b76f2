/*
 * Runs the editor panel for the board object being edited. Assigning BoardObjectInEditMode drives
 * the rest: it resets the buttons, opens the matching config UI, hands the object to the upgrade
 * and remove behaviors and records its board cell for a later revert. MoveBoardObject shifts the
 * object between matrix cells and calls CheckError, which stores a collision in the arrow
 * animator's MoveError bool; IsError reads that bool back so RevertIfError, RemoveObject and
 * EditRoute can react. Route editing swaps the button set and raises events, and removals reported
 * through the aggregator clear the panel.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.UI
{
    using System;
    using global::Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors;
    using BoardObjects;
    using BoardObjects.Fields;
    using BoardObjects.Towers;
    using UnityEngine;
    using UnityEngine.UI;

    public class BoardObjectInEditModePanelBehavior : MonoBehaviour
    {
        private const string AnimatorMoveErrorParameterName = "MoveError";

        /// <summary>
        /// Animator hash of MoveError; 0 means it is not yet computed, which IsError treats as no
        /// error.
        /// </summary>
        private int _moveErrorId;
        private IBoardObject _boardObjectInEditMode;
        /// <summary>
        /// The board cell the object occupied when it was assigned; RevertChanges moves it back
        /// here.
        /// </summary>
        private Int32Vector2 _oldPosition;

        public GameObject Arrows;
        public Animator ArrowAnimator;
        public GameObject RemoveButton;
        public GameObject UpgradeButton;
        public GameObject RotateButton;
        public GameObject RouteEditorButton;
        public GameObject EditRouteEndButton;
        public GameObject RouteClearButton;

        public Passage.Assets.Scripts.PassageBoard.Wall.TileModel.WallBuilderBehavior WallBuilderBehavior;
        public UpgradeBoardObjectEditorBehavior UpgradeBoardObjectBehavior;
        public BoardEditorCreateObjectBehavior BoardEditorCreateObjectBehavior;
        public BoardEditorRemoveObjectBehavior BoardEditorRemoveObjectBehavior;

        public event EventHandler<System.EventArgs> OnBoardObjectMoved;
        public event EventHandler<System.EventArgs> OnEditRouteStart;
        public event EventHandler<System.EventArgs> OnEditRouteEnd;
        public event EventHandler<System.EventArgs> OnClearRoute;

        public BoardEditorObjectConfigManager BoardEditorObjectConfigManager { get; set; }

        public bool EditPanelActive { get; private set; }

        private Passage.Assets.Scripts.UI.Base.UiManager Ui
        {
            get { return Passage.Assets.Scripts.UI.Base.UiManager.Instance; }
        }

        public IBoardObject BoardObjectInEditMode
        {
            get
            {
                return this._boardObjectInEditMode;
            }

            set
            {
                this._boardObjectInEditMode = value;
                // The hash is computed here as well as in Start, so a setter call made before
                // Start still has a valid id for SetBottonsVisibility.
                if (this._boardObjectInEditMode != null && this._moveErrorId == 0)
                {
                    this._moveErrorId = Animator.StringToHash(AnimatorMoveErrorParameterName);
                }

                // Buttons are reset and the MoveError flag cleared before the config UI opens, and
                // the old cell is read last from the object's current transform. Assigning null
                // still runs every step, which leaves the arrows visible, the panel disabled and
                // _oldPosition at zero.
                this.SetBottonsVisibility(false);
                this.ShowEditPanel();
                this.UpgradeBoardObjectBehavior.SetSelectedBoardObject(this.BoardObjectInEditMode, this.Matrix);
                this.BoardEditorRemoveObjectBehavior.BoardObjectInEditMode = this.BoardObjectInEditMode;
                this._oldPosition = this._boardObjectInEditMode != null ? BW.WorldPositionToBoardPosition(this._boardObjectInEditMode.Behavior.transform.position) : Int32Vector2.Zero;
            }
        }

        public bool IsError
        {
            get
            {
                // Reports an error only while a hash exists, an object is selected and the
                // animator is active and enabled; otherwise it returns false.
                if (this._moveErrorId == 0)
                {
                    return false;
                }

                if (this.BoardObjectInEditMode == null)
                {
                    return false;
                }

                if (!this.ArrowAnimator.isActiveAndEnabled)
                {
                    return false;
                }

                return this.ArrowAnimator.GetBool(this._moveErrorId);
            }
        }

        public IBoardMatrix<IBoardObjectSet> Matrix { get; set; }

        public bool IsNewObject { get; set; }

        private void Start()
        {         
            this._moveErrorId = Animator.StringToHash(AnimatorMoveErrorParameterName);
            // Subscribed here and unsubscribed in OnDestroy, so a destroyed panel no longer
            // receives removals.
            BoardEditObjectEventAggregator.Instance.ObjectRemoved += this.OnObjectRemoved;
        }

        private void OnObjectRemoved(object sender, System.EventArgs e)
        {
            // After a removal the upgrade payment delay is zeroed, both panels are disabled, the
            // selection is cleared through the setter and the panel object is hidden.
            this.UpgradeBoardObjectBehavior.DelayPayment = 0;
            this.Disable();
            this.BoardEditorObjectConfigManager.Disable();
            this.BoardObjectInEditMode = null;
            this.gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            BoardEditObjectEventAggregator.Instance.ObjectRemoved -= this.OnObjectRemoved;
        }

        public void Disable()
        {
            this.EditPanelActive = false;
        }

        public void RevertIfError()
        {
            if (this.IsError)
            {
                this.RevertChanges();
            }
        }

        public void RevertChanges()
        {
            // The object is moved back before the config manager's revert result is assigned,
            // because that assignment records _oldPosition again from the transform.
            if (this.BoardObjectInEditMode != null)
            {
                this.MoveBoardObject(this._oldPosition);
            }

            if (this.BoardEditorObjectConfigManager.ActualBoardObjectEditor != null)
            {
                this.BoardObjectInEditMode = this.BoardEditorObjectConfigManager.RevertChanges();
            }
        }

        public void MoveBoardObject(Int32Vector2 newPosition)
        {
            // Positions are compared as board cells converted from the object's world transform.
            Int32Vector2 oldPosition = BW.WorldPositionToBoardPosition(this.BoardObjectInEditMode.Behavior.transform.position);
            Vector2 newBoardWorldPosition = BW.BoardPositionToWorldPosition(newPosition);

            if (oldPosition == newPosition)
            {
                return;
            }

            // Targets outside the matrix are ignored for every type except Field.
            if (!this.Matrix.InRange(newPosition) && this.BoardObjectInEditMode.TypeId != BoardObjectTypeId.Field)
            {
                return;
            }

            // CheckError only flags a collision; the move still goes ahead and can be undone later
            // through RevertIfError or RevertChanges.
            this.CheckError(newPosition);

            // The new cell is marked as a static solid. The old cell is cleared only when no other
            // non-wall static solid remains there; this object is excluded by hand because it is
            // still in the old cell's set at this point.
            if (BoardObjectTypeQualifier.IsNonWallStaticSolid(this.BoardObjectInEditMode.TypeId))
            {
                PassageBoardInfo.Current.PlaceNonWallStaticSolid(newPosition);
                if (!this.Matrix[oldPosition].Any(bo => BoardObjectTypeQualifier.IsNonWallStaticSolid(bo.TypeId) && bo != this.BoardObjectInEditMode))
                {
                    PassageBoardInfo.Current.RemoveStaticSolid(oldPosition);
                }
            }

            // Transform and matrix are updated together, so later cell lookups from the transform
            // agree with the matrix.
            this.BoardObjectInEditMode.Behavior.transform.position = newBoardWorldPosition;
            this.Matrix[oldPosition].Remove(this.BoardObjectInEditMode);
            this.Matrix[newPosition].Add(this.BoardObjectInEditMode);

            EventRaiser.Instance.RaiseEvent(this.OnBoardObjectMoved, new System.EventArgs());
        }

        /// <summary>
        /// routeEdit true hides the arrows and the remove, rotate and route buttons and shows the
        /// route end and clear buttons. False does the reverse and also clears the MoveError flag.
        /// The upgrade button is hidden in both cases.
        /// </summary>
        private void SetBottonsVisibility(bool routeEdit)
        {
            this.Arrows.SetActive(!routeEdit);

            if (!routeEdit)
            {
                this.ArrowAnimator.SetBool(this._moveErrorId, false);
            }

            if (this._boardObjectInEditMode != null)
            {
                this.RemoveButton.SetActive(DefaultEditorObjects.ObjectAllowToRemove().Contains(this._boardObjectInEditMode.TypeId) && !routeEdit);
                this.UpgradeButton.SetActive(false);
                this.RotateButton.SetActive(DefaultEditorObjects.ObjectAllowToRotate().Contains(this._boardObjectInEditMode.TypeId) && !routeEdit);
                this.RouteEditorButton.SetActive(DefaultEditorObjects.ObjectWithRoute().Contains(this._boardObjectInEditMode.TypeId) && !routeEdit);

                // For these two tower types the rotate button depends only on the fire direction
                // mode and is shown unless that mode is All.
                if (this._boardObjectInEditMode.TypeId == BoardObjectTypeId.TowerCannon)
                {
                    this.RotateButton.SetActive(((CannonTowerBoardObjectBehavior)this._boardObjectInEditMode).FireDirectionMode != RotatingTowerFireDirectionMode.All);
                }

                if (this._boardObjectInEditMode.TypeId == BoardObjectTypeId.TowerHarmonic)
                {
                    this.RotateButton.SetActive(((HarmonicTowerBoardObjectBehavior)this._boardObjectInEditMode).FireDirectionMode != RotatingTowerFireDirectionMode.All);
                }
            }

            this.EditRouteEndButton.SetActive(routeEdit);
            this.RouteClearButton.SetActive(routeEdit);
        }

        public void UpgradeObject()
        {
            this.UpgradeBoardObjectBehavior.UpgradeObject();
        }

        public void RemoveObject()
        {
            // A pending move collision is reverted before the remove behavior is called.
            this.RevertIfError();
            this.BoardEditorRemoveObjectBehavior.RemovedBoardObject(this.IsNewObject);
        }

        private void ShowEditPanel()
        {
            if (this.BoardObjectInEditMode == null)
            {
                this.Disable();
                return;
            }

            // Types without a case get no config UI; the panel counts as active only when the
            // manager ends up with an editor.
            switch (this.BoardObjectInEditMode.TypeId)
            {
                case BoardObjectTypeId.Spikes:
                    this.BoardEditorObjectConfigManager.SetActualBoardObjectEditor(this.Ui.SpikesObjectConfigUi);
                    break;
                case BoardObjectTypeId.TowerCannon:
                    this.BoardEditorObjectConfigManager.SetActualBoardObjectEditor(this.Ui.CannonTowerObjectConfigUi);
                    break;
                case BoardObjectTypeId.TowerLaser:
                    this.BoardEditorObjectConfigManager.SetActualBoardObjectEditor(this.Ui.LaserTowerObjectConfigUi);
                    break;
                case BoardObjectTypeId.TowerHarmonic:
                    this.BoardEditorObjectConfigManager.SetActualBoardObjectEditor(this.Ui.HarmonicTowerObjectConfigUi);
                    break;
                case BoardObjectTypeId.Ghost:
                    this.BoardEditorObjectConfigManager.SetActualBoardObjectEditor(this.Ui.GhostObjectConfigUi);
                    break;
                case BoardObjectTypeId.Goblin:
                    this.BoardEditorObjectConfigManager.SetActualBoardObjectEditor(this.Ui.GoblinObjectConfigUi);
                    break;
                case BoardObjectTypeId.Watchman:
                    this.BoardEditorObjectConfigManager.SetActualBoardObjectEditor(this.Ui.WatchmanObjectConfigUi);
                    break;
                case BoardObjectTypeId.Wallman:
                    this.BoardEditorObjectConfigManager.SetActualBoardObjectEditor(this.Ui.WallmanObjectConfigUi);
                    break;
                default:
                    this.BoardEditorObjectConfigManager.Disable();
                    break;
            }

            if (this.BoardEditorObjectConfigManager.ActualBoardObjectEditor != null)
            {
                this.BoardEditorObjectConfigManager.Show(this.BoardObjectInEditMode);
                this.EditPanelActive = true;
            }
        }

        public void RotateObject()
        {           
            this.BoardObjectInEditMode.FacingDirection.ChangeBy(-2);
            this.BoardObjectInEditMode.Reload();
        }

        public void EditRoute(bool raiseEvent = true)
        {
            // Route editing is blocked while the object sits on a colliding cell.
            if (this.IsError)
            {
                return;
            }

            this.SetBottonsVisibility(true);

            // With raiseEvent false only the buttons are swapped; the start event is raised only
            // for Ghost, Goblin and Watchman.
            if (raiseEvent)
            {
                if (this.BoardObjectInEditMode.TypeId == BoardObjectTypeId.Ghost
                    || this.BoardObjectInEditMode.TypeId == BoardObjectTypeId.Goblin || this.BoardObjectInEditMode.TypeId == BoardObjectTypeId.Watchman)
                {
                    EventRaiser.Instance.RaiseEvent(this.OnEditRouteStart, new System.EventArgs());
                }
            }
        }

        public void EditRouteEnd()
        {
            this.SetBottonsVisibility(false);
            EventRaiser.Instance.RaiseEvent(this.OnEditRouteEnd, new System.EventArgs());
        }

        public void ClearRoute()
        {
            EventRaiser.Instance.RaiseEvent(this.OnClearRoute, new System.EventArgs());
        }

        /// <summary>
        /// A Field collides only with another Field in the target cell; any other type collides
        /// with any non-Field object there except placedBoardObject. Cells outside the matrix never
        /// count as errors. A collision sets MoveError and dims the route edit button; otherwise
        /// both are reset.
        /// </summary>
        public void CheckError(Int32Vector2 position, IBoardObject placedBoardObject = null)
        {
            BoardObjectTypeId boardObjectInEditModeTypeId = this.BoardObjectInEditMode.TypeId;
            bool inRange = this.Matrix.InRange(position);

            if (inRange)
            {
                if (boardObjectInEditModeTypeId == BoardObjectTypeId.Field)
                {
                    if (this.Matrix[position].Any(x => x.TypeId == BoardObjectTypeId.Field))
                    {
                        this.ArrowAnimator.SetBool(this._moveErrorId, true);
                        this.DisableRouteEditButton();
                        return;
                    }
                }
                else
                {
                    if (this.Matrix[position].Any(x => x.TypeId != BoardObjectTypeId.Field && (placedBoardObject == null || x != placedBoardObject)))
                    {
                        this.ArrowAnimator.SetBool(this._moveErrorId, true);
                        this.DisableRouteEditButton();
                        return;
                    }
                }
            }

            this.ArrowAnimator.SetBool(this._moveErrorId, false);
            this.EnableRouteEditButton();
        }

        public void SetArrowsOffset(Vector2 offset)
        {
            // The offset is scaled by 125 local units on each axis and z is kept, so (1, -0.5)
            // places the arrows at (125, -62.5).
            this.Arrows.transform.localPosition = new Vector3(
                offset.x * 125, offset.y * 125, this.Arrows.transform.localPosition.z);
        }

        private void DisableRouteEditButton()
        {
            // GetComponentsInChildren also returns the button's own Image, so that one is skipped
            // and only the icon images drop to half alpha.
            Image whiteArea = this.RouteEditorButton.GetComponent<Image>();
            Image[] icon = this.RouteEditorButton.GetComponentsInChildren<Image>();
            foreach (Image img in icon)
            {
                if (img != whiteArea)
                {
                    img.color = new Color(1f, 1f, 1f, .5f);
                }
            }
        }

        private void EnableRouteEditButton()
        {
            // Same traversal as DisableRouteEditButton, restoring full alpha.
            Image whiteArea = this.RouteEditorButton.GetComponent<Image>();
            Image[] icon = this.RouteEditorButton.GetComponentsInChildren<Image>();
            foreach (Image img in icon)
            {
                if (img != whiteArea)
                {
                    img.color = new Color(1f, 1f, 1f, 1f);
                }
            }
        }
    }
}
