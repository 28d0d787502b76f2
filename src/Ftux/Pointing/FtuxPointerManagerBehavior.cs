/*
 * Runs a full-screen tutorial pointer as a UI object by driving a FtuxPointerBehavior and a
 * FtuxPointerOverlayBehavior from a target that supplies a position and a bounding box. Configure
 * must come before showing: it stores the target, the setup and the overlay click action, and it
 * picks sorting from the active scene. ShowImmediate activates the object, lets the target
 * prepare, then shows the pointer on the target's position and the overlay with a hole over its
 * bounding box. HideImmediate undoes these steps in order. Show and Hide simply forward to the
 * immediate forms.
 */
using System;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Passage.Assets.Scripts.Ftux.Pointing
{
    public class FtuxPointerManagerBehavior : MonoBehaviour, IUiObject
    {
        public GameManager GameMgr
        {
            get { return GameManager.Instance; }
        }

        public UiManager UiMgr
        {
            get { return UiManager.Instance; }
        }

        public FtuxPointerBehavior Pointer;
        public FtuxPointerOverlayBehavior Overlay;

        private IFtuxPointerTarget _target;
        private IFtuxPointerSetup _setup;
        private Action _overlayOnClickAction;

        public void Configure(
            IFtuxPointerTarget target
            , IFtuxPointerSetup setup
            , Action overlayOnClickAction)
        {
            _target = target;
            _setup = setup;
            _overlayOnClickAction = overlayOnClickAction;

            // Sorting is chosen now, from the scene active at this moment. A scene not listed in
            // SetSortingOrder throws NotImplementedException here.
            SetSortingOrder(_setup.DisplayLayer);
        }

        private void SetSortingOrder(FtuxPointerDisplayLayer displayLayer)
        {
            string canvasSortingLayerName;
            int overlaySortingOrder;
            int pointerSortingOrder;

            var sceneName = SceneManager.GetActiveScene().name;
            // In every scene the pointer sorts above the overlay (1500>1110, 1000>510, 500>110,
            // 500>210). DisplayLayer changes only the executor and editor scenes, where UnderPopup
            // drops the overlay to 40.
            switch (sceneName)
            {
                case "LevelBoardScene":
                    canvasSortingLayerName = "UI";
                    overlaySortingOrder = 1110;
                    pointerSortingOrder = 1500;
                    break;
                case "PassageBoardExecutorScene":
                    canvasSortingLayerName = "UI";
                    overlaySortingOrder = displayLayer == FtuxPointerDisplayLayer.UnderPopup ? 40 : 510;
                    pointerSortingOrder = 1000;
                    break;
                case "PassageBoardEditorScene":
                    canvasSortingLayerName = "UI";
                    overlaySortingOrder = displayLayer == FtuxPointerDisplayLayer.UnderPopup ? 40 : 110;
                    pointerSortingOrder = 500;
                    break;
                case "CastleScene":
                    canvasSortingLayerName = "Default";
                    overlaySortingOrder = 210;
                    pointerSortingOrder = 500;
                    break;
                default:
                    throw new NotImplementedException("Cannot detect sorting information for scene " + sceneName);
            }

            Pointer.ChangeSorting(canvasSortingLayerName, pointerSortingOrder);
            Overlay.ChangeSorting(canvasSortingLayerName, overlaySortingOrder);
        }

        private void SetupTarget()
        {
            _target.PrepareBeforeShow();
        }

        private void CleanupTarget()
        {
            _target.CleanupBeforeHide();
        }

        private void ShowPointerWithOverlay()
        {
            // The pointing position is one unit left of the target, so the direction is always +x
            // and the pointer is unrotated. A distance of 0 puts it right on the target. The
            // lambdas are re-read each frame, so the pointer follows a moving target.
            Pointer.Show(
                () => _target.Position + Vector2.left
                , () => _target.Position
                , 0
                , _setup.PointerScale
                , _setup.PointerFxScale
                );

            // The overlay re-reads the bounding box in its Update and moves the hole when the box
            // changes.
            Overlay.Show(
                () => _target.BoundingBox  // overlay hole
                , _overlayOnClickAction
                );
        }

        private void HidePointerWithOverlay()
        {
            Pointer.Hide();
            Overlay.Hide();
        }

        public IUiObject Parent { get; private set; }

        public bool IsVisible
        {
            // Visibility is whatever UiManager reports for this object, not the GameObject's
            // active state.
            get { return UiMgr.IsActive(this); }
        }

        public UiObjectType ObjectType
        {
            get { return UiObjectType.FtuxFullScreen; }
        }

        public void Show(IUiObject parent)
        {
            ShowImmediate(parent);
        }

        public void ShowImmediate(IUiObject parent)
        {
            gameObject.SetActive(true);
            Parent = parent;
            // The target prepares before its Position and BoundingBox are first read, because a
            // target may only resolve what it points at during PrepareBeforeShow.
            SetupTarget();
            ShowPointerWithOverlay();
        }

        public void Hide()
        {
            HideImmediate();
        }

        public void HideImmediate()
        {
            // The target restores its own state before the pointer and overlay are hidden and the
            // object is deactivated.
            CleanupTarget();
            HidePointerWithOverlay();
            gameObject.SetActive(false);
        }
    }
}
