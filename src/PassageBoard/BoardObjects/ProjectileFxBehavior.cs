/*
 * Abstract base for projectile effect components, with Reset and Splash left to subclasses.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
	public abstract class ProjectileFxBehavior : MonoBehaviour
	{
		public abstract void Reset();
		public abstract void Splash();
	}
}
