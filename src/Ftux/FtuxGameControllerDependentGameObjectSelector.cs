/*
 * On Awake, enables each listed object whose GameControllerType equals
 * GameControllerTypeProvider.GameControllerType and disables the rest, so several entries may stay
 * active.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux
{
	public class FtuxGameControllerDependentGameObjectSelector : MonoBehaviour
	{
		public ControllerDependentGameObject[] Objects;

		private void Awake()
		{
			for (var i = 0; i < Objects.Length; i++)
			{
				var controllerDependentObject = Objects[i];
				controllerDependentObject.GameObject.SetActive(
					controllerDependentObject.GameControllerType == GameControllerTypeProvider.GameControllerType);
			}
		}
	}

	[System.Serializable]
	public class ControllerDependentGameObject
	{
		public GameControllerType GameControllerType;
		public GameObject GameObject;
	}
}
