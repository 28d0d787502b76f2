/*
 * Drives a camera from a chain of pluggable modules. Each frame a fresh CameraData passes through
 * every module in the order they were added, and the result is written to the transform and the
 * orthographic size. AddModule also files modules that implement the fixed-update or disposable
 * interfaces into extra lists. Those modules get FixedUpdate calls and a Dispose when the camera
 * is destroyed.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Passage.Assets.Scripts.ModularCamera
{
    public class ModularCameraBehavior : MonoBehaviour
    {
        private Transform _transform;
        private Camera _camera;
        private IList<ICameraModule> _modules;
        private IList<IFixedUpdatableCameraModule> _fixedUpdatableModules;
        private IList<IDisposableCameraModule> _disposableModules;

        private void Awake()
        {
            _transform = transform;
            _camera = GetComponent<Camera>();
            _modules = new List<ICameraModule>();
            _fixedUpdatableModules = new List<IFixedUpdatableCameraModule>();
            _disposableModules = new List<IDisposableCameraModule>();
        }

        private void Update()
        {
            // Built anew each frame, so nothing carries over between frames except state kept
            // inside the modules; later modules see and may overwrite earlier results.
            var cameraData = new CameraData();

            for (var index = 0; index < _modules.Count; index++)
            {
                var module = _modules[index];

                module.Apply(cameraData);
            }

            UpdateCamera(cameraData);
        }

        private void FixedUpdate()
        {
            for (var index = 0; index < _fixedUpdatableModules.Count; index++)
            {
                var module = _fixedUpdatableModules[index];

                module.FixedUpdate();
            }
        }

        private void OnDestroy()
        {
            for (var index = 0; index < _disposableModules.Count; index++)
            {
                var module = _disposableModules[index];

                module.Dispose();
            }
        }

        private void UpdateCamera(CameraData cameraData)
        {
            if (cameraData == null)
            {
                return;
            }

            var cameraPosition = cameraData.Position;

            // Only x and y come from the modules; z keeps the camera's depth.
            _transform.position = new Vector3(
                cameraPosition.x,
                cameraPosition.y,
                _transform.position.z);

            // AngleAxis takes degrees, turning the view about the z axis.
            _transform.rotation = Quaternion.AngleAxis(
                cameraData.Rotation,
                Vector3.forward);

            _camera.orthographicSize = cameraData.Size;
        }

        /// <summary>
        /// The lists are created in Awake, so call this after it; a module added twice is applied
        /// twice.
        /// </summary>
        public void AddModule(ICameraModule module)
        {
            _modules.Add(module);

            var fixedUpdateModule = module as IFixedUpdatableCameraModule;
            var disposableModule = module as IDisposableCameraModule;

            if (fixedUpdateModule != null)
            {
                _fixedUpdatableModules.Add(fixedUpdateModule);
            }
            if (disposableModule != null)
            {
                _disposableModules.Add(disposableModule);
            }
        }
    }
}
