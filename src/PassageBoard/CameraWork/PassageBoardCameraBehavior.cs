/*
 * Builds and drives the board's modular camera. Awake publishes the instance as Current, adds a
 * ModularCameraBehavior and registers the positioner, followers, sizer and shakers with it. The
 * camera stays disabled until the board build finishes and is disabled again when the level is
 * passed. While the player is followed, FixedUpdate pushes the player's position into the
 * positioner on each physics step. External move and zoom requests go through MoveCamera and
 * ChangeCameraZoom, which write to the positioner and the sizer, and FollowPlayer and
 * UnfollowPlayer switch between following and free movement inside a chosen clamp area.
 */
using Passage.Assets.Scripts.ModularCamera;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.CameraWork.Modules;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork
{
    public class PassageBoardCameraBehavior : MonoBehaviour
    {
        public static PassageBoardCameraBehavior Current { get; private set; }

        #region Internal
        private Transform _playerTransform;
        #endregion

        public ModularCameraBehavior ModularCameraBehavior
        {
            get { return _modularCameraBehavior; }
        }
        private ModularCameraBehavior _modularCameraBehavior;
        public CameraPositioner CameraPositioner { get; private set; }
        public CameraPositionFollower CameraPositionFollower { get; private set; }

        public CameraSizer CameraSizer { get; private set; }
        public CameraSizeFollower CameraSizeFollower { get; private set; }

        public CameraBoomShaker CameraBoomShaker { get; private set; }
        public CameraTeleportationShaker CameraTeleportationShaker { get; private set; }
        public CameraDeathShaker CameraDeathShaker { get; private set; }

        public bool ZoomChanged { get; set; }

        void Awake()
        {
            Current = this;

            _modularCameraBehavior = gameObject.AddComponent<ModularCameraBehavior>();
            _modularCameraBehavior.AddModule(CameraPositioner = new CameraPositioner());
            _modularCameraBehavior.AddModule(CameraPositionFollower = new CameraPositionFollower());
            // The sizer's default size is the main camera's orthographic size at the time Awake
            // runs, so Camera.main must exist by then.
            _modularCameraBehavior.AddModule(CameraSizer = new CameraSizer(Camera.main.orthographicSize));
            _modularCameraBehavior.AddModule(CameraSizeFollower = new CameraSizeFollower());
            _modularCameraBehavior.AddModule(CameraBoomShaker = new CameraBoomShaker());
            _modularCameraBehavior.AddModule(CameraTeleportationShaker = new CameraTeleportationShaker());
            _modularCameraBehavior.AddModule(CameraDeathShaker = new CameraDeathShaker());
            _modularCameraBehavior.enabled = false;

            BoardStateEventAggregator.Instance.BoardBuildDone += OnBoardBuildDone;
            BoardStateEventAggregator.Instance.PlayerSucceededToPass += OnLevelPassed;
        }

        void FixedUpdate()
        {
            // Unity's overloaded bool test is false both for null and for destroyed transforms, so
            // a destroyed player ends the push without an exception.
            if (_playerTransform)
            {
                //_playerTransform null olabilir. Çünkü false olarak setActive yapıldığı için OnDestroy gibi bazı şeyler çağırılmıyor.
                //Bunun tam nedenini çözebilmiş değilim.
                CameraPositioner.SetPosition(_playerTransform.position);
            }
        }

        void OnDestroy()
        {
            BoardStateEventAggregator.Instance.BoardBuildDone -= OnBoardBuildDone;
            BoardStateEventAggregator.Instance.PlayerSucceededToPass -= OnLevelPassed;
        }

        private void OnBoardBuildDone(object sender, System.EventArgs e)
        {
            // The executor clamp area is recalculated before the modular camera is enabled.
            ExecutorCameraClampAreaProvider.Current.Recalculate();
			_modularCameraBehavior.enabled = true;
        }

        private void OnLevelPassed(object sender, System.EventArgs e)
        {
            _modularCameraBehavior.enabled = false;
        }

        public void MoveCamera(Vector2 offset, RectArea cameraViewportMargin)
        {
            // Zero offsets are ignored; all other offsets go through the positioner's per-axis
            // clamp.
            if (offset == Vector2.zero)
                return;

            CameraPositioner.AddOffset(offset);

        }

        public void ChangeCameraZoom(float deltaScale, Vector2 worldTouchLocationOffset, RectArea cameraViewportMargin)
        {
            // deltaScale comes back as the scale actually applied after clamping, so the position
            // shift shrinks with it. For example, an applied scale of 0.1 with an offset of (2, 0)
            // moves the camera by (0.2, 0).
            CameraSizer.ChangeSizeBy(ref deltaScale, cameraViewportMargin);
            CameraPositioner.AddOffset(deltaScale * worldTouchLocationOffset);
            // ZoomChanged is only set here, never cleared by this class.
            ZoomChanged = true;
        }

        public void FollowPlayer(bool followFromLastPositionerPosition)
        {
            // Requires PlayerBoardObjectBehavior.Current to exist.
            _playerTransform = PlayerBoardObjectBehavior.Current.Transform;

			CameraPositioner.SetClampAreaProvider(ExecutorCameraClampAreaProvider.Current);
            // The follower starts either from where the positioner already is or directly at the
            // player, and eases from that point.
            CameraPositionFollower.Enable(followFromLastPositionerPosition ? CameraPositioner.LastPosition : (Vector2)_playerTransform.position);
            CameraSizer.ResetSize();
		}

		public void UnfollowPlayer(ClampAreaType clampAreaType)
		{
			// Clamp area types other than Executor and Editor leave the current state unchanged.
			switch(clampAreaType)
			{
			case ClampAreaType.Executor:
				UnfollowPlayer(ExecutorCameraClampAreaProvider.Current);
				break;
			case ClampAreaType.Editor:
				UnfollowPlayer(EditorCameraClampAreaProvider.Current);
				break;
			}
		}

		private void UnfollowPlayer(ICameraClampAreaProvider clampAreaProvider)
		{
			// Clearing the transform stops FixedUpdate from pushing the player's position. With
			// the follower disabled, its Apply no longer eases the position.
			_playerTransform = null;

			CameraPositioner.SetClampAreaProvider(clampAreaProvider);
			CameraPositionFollower.Disable();
		}
    }
}
