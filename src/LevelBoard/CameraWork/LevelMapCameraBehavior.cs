using System;
using Passage.Assets.Scripts.LevelBoard.Input;
using UnityEngine;

namespace Passage.Assets.Scripts.LevelBoard.CameraWork
{
    /// <summary>
    /// Moves the level map camera along x: to a requested castle (smoothly or at once), or with
    /// the player's drag. The camera stays between the first and the last castle. The map input's
    /// previous and next requests go to the level map.
    /// </summary>
    public class LevelMapCameraBehavior : MonoBehaviour
    {
        /// <summary>
        /// Share of the remaining distance covered per second when moving smoothly.
        /// </summary>
        public float SmoothSpeed = 4f;

        private Camera _camera;
        private LevelMapInput _input;
        private bool _smooth;
        private float _targetX;

        public static LevelMapCameraBehavior Current { get; private set; }

        private void Awake()
        {
            Current = this;
            _camera = GetComponent<Camera>();
            if (_camera == null)
            {
                _camera = Camera.main;
            }
            _targetX = transform.position.x;

            _input = new LevelMapInput();
            _input.ScrollRequested += OnScrollRequested;
            _input.SelectPreviousLevelRequested += OnSelectPreviousLevelRequested;
            _input.SelectNextLevelRequested += OnSelectNextLevelRequested;
        }

        private void OnDestroy()
        {
            _input.ScrollRequested -= OnScrollRequested;
            _input.SelectPreviousLevelRequested -= OnSelectPreviousLevelRequested;
            _input.SelectNextLevelRequested -= OnSelectNextLevelRequested;
            _input.Release();

            if (Current == this)
            {
                Current = null;
            }
        }

        private void Update()
        {
            var position = transform.position;
            var x = _smooth
                ? Mathf.Lerp(position.x, _targetX, Mathf.Clamp01(SmoothSpeed * Time.deltaTime))
                : _targetX;
            transform.position = new Vector3(x, position.y, position.z);
        }

        public void ChangeSmoothly(bool smooth)
        {
            _smooth = smooth;
        }

        public void RequestChangePositionTo(float x)
        {
            _targetX = Clamp(x);
        }

        private void OnScrollRequested(object sender, ScrollRequestedEventArgs e)
        {
            // A drag follows the finger at once: the screen delta is turned into world units
            // with the camera's current height.
            var worldPerPixel = _camera != null && Screen.height > 0
                ? 2f * _camera.orthographicSize / Screen.height
                : 1f;
            _smooth = false;
            _targetX = Clamp(_targetX - e.ScreenDelta.x * worldPerPixel);
        }

        private void OnSelectPreviousLevelRequested(object sender, SelectPreviousLevelRequestedEventArgs e)
        {
            if (LevelBoardMapBehaviour.Current != null)
            {
                LevelBoardMapBehaviour.Current.SelectPrevLevel();
            }
        }

        private void OnSelectNextLevelRequested(object sender, SelectNextLevelRequestedEventArgs e)
        {
            if (LevelBoardMapBehaviour.Current != null)
            {
                LevelBoardMapBehaviour.Current.SelectNextLevel();
            }
        }

        private static float Clamp(float x)
        {
            var map = LevelBoardMapBehaviour.Current;
            if (map == null || map.LevelBoardItemsList == null || map.LevelBoardItemsList.Count == 0)
            {
                return x;
            }

            var minX = map.LevelBoardItemsList[0].RectTransform.position.x;
            var maxX = map.LevelBoardItemsList[map.LevelBoardItemsList.Count - 1].RectTransform.position.x;
            return Mathf.Clamp(x, minX, maxX);
        }
    }
}
