using Passage.Assets.Scripts.PassageBoard.CollisionHandling;

using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
	/* 
	 * Probe can be imagined as a magnetic feeler that searches certain
	 * objects (filters) in the game field near the object it is attached to.
	 * Objects are transferred to game by collision trigger technique, we should
	 * externally interact with objects found near the probe by using probe's behavior
	 * not unity's trigger callbacks.
	 */
	public class ProbeBehavior : MonoBehaviour
	{
		/// <summary>
		/// Cached in Awake to avoid repeated transform lookups in Position.
		/// </summary>
		private Transform _transform;
		public GameObject[] ExcludedGameObjects;
		private TriggeredGameObjectHandler _triggeredGameObjectHandler;

		public TriggeredGameObjectsIterator TriggeredGameObjects
		{
			get
			{
				return _triggeredGameObjectHandler.TriggeredGameObjects;
			}
		}

		public Vector2 Position
		{
			get
			{
				return _transform.position;
			}
		}

		private void Awake()
		{
			_transform = transform;
			// Only typed board objects other than walls are tracked; walls are looked up from
			// board info instead.
			_triggeredGameObjectHandler = new TriggeredGameObjectHandler(true,
				tgo => tgo.AsTypedBoardObject() != null && tgo.AsTypedBoardObject().TypeId != BoardObjectTypeId.Wall);
		}

		/// <summary>
		/// Forwarded each fixed step so the tracked set stays in sync with physics.
		/// </summary>
		private void FixedUpdate()
		{
			_triggeredGameObjectHandler.ObserveFixedUpdate();
		}

		private void OnTriggerEnter2D(Collider2D collider)
		{
			GameObject collidedGameObject = ColliderGameObjectExtractor.Extract(collider);

			// Excluded objects, such as the owner, are filtered before they reach the handler on
			// both enter and exit, keeping the pair balanced.
			if (IsExcluded(collidedGameObject))
				return;

			_triggeredGameObjectHandler.ObserveTriggerEnter2D(collider);
		}

		private void OnTriggerExit2D(Collider2D collider)
		{
			GameObject collidedGameObject = ColliderGameObjectExtractor.Extract(collider);

			if (IsExcluded(collidedGameObject))
				return;

			_triggeredGameObjectHandler.ObserveTriggerExit2D(collider);
		}

		private void OnDestroy()
		{
			_triggeredGameObjectHandler.Release();
		}

		private bool IsExcluded(GameObject gameObject)
		{
			// ExcludedGameObjects must be assigned; a null array throws here on the first trigger.
			foreach (GameObject exluded in ExcludedGameObjects)
				if (gameObject == exluded)
					return true;

			return false;
		}
	}
}
