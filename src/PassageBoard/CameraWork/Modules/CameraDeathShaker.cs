/*
 * Camera module that listens for the player failing to pass and resets its one-second timer when
 * that happens; its Apply leaves the camera data unchanged. Dispose removes the subscription from
 * the BoardStateEventAggregator singleton.
 */
using Passage.Assets.Scripts.ModularCamera;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Modules
{
	public class CameraDeathShaker : 
		ICameraModule,
		IDisposableCameraModule
	{
		public const float ShakeTime = 1; //s
		private float _sizeOffset;
		private float _rotationOffset;

		private float _timer;
		private float _theta = 0;

		public CameraDeathShaker()
		{
			BoardStateEventAggregator.Instance.PlayerFailedToPass += Instance_LevelFailed;
		}

		public void Apply(CameraData cameraData)
		{
		}

		public void Dispose()
		{
			BoardStateEventAggregator.Instance.PlayerFailedToPass -= Instance_LevelFailed;			
		}

		#region Underlings
		/// <summary>
		/// Adds a size offset that starts at 0 and falls to -0.2. At progress 0.5 the ratio is 0.75
		/// and cos(π/2) - 1 is -1, which gives -0.15.
		/// </summary>
		private void ApplyType1(CameraData cameraData, float progress)
		{
			float ratio = 1 - progress;

			ratio = (ratio + 1) / 2;

			_sizeOffset = 0.2f * ratio * (Mathf.Cos(progress * ShakeTime * Mathf.PI) - 1);
			cameraData.Size += _sizeOffset;
		}
		#endregion

		#region BoardStateEventAggregator Event Handlers
		private void Instance_LevelFailed(object sender, PlayerFailedEventArgs e)
		{
			_timer = ShakeTime;
		}
		#endregion
	}
}
