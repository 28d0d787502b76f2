/*
 * Scales its object uniformly so an effect sized for OriginalDoorHeight fits another door height.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.UI.LevelCompleted
{
	public class DoorFxScalerBehavior : MonoBehaviour
	{
		public float OriginalDoorHeight;

		private Transform _transform;

		private void Awake()
		{
			_transform = transform;
		}

		public void SetCurrentDoorHeight(float height)
		{
			// Example: an OriginalDoorHeight of 200 and a height of 100 give a scale of 0.5 on all
			// three axes.
			var scaleMult = height / OriginalDoorHeight;
			_transform.localScale = new Vector3(scaleMult, scaleMult, scaleMult);
		}
	}
}
