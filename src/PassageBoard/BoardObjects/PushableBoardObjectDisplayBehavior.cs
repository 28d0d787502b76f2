/*
 * Watches the sibling pushable block. The first time it reports a drop into a hole, this sets the
 * sorting behavior's OuterOffset to -1 and requests a sorting refresh.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
	public class PushableBoardObjectDisplayBehavior : MonoBehaviour
	{
		private MultiSpriteRendererSortingOrderBehavior _multiSpriteRendererSortingOrderBehavior;
		private PushableBoardObjectBehavior _pushableBoardObjectBehavior;
		private bool _dropHandled;

		private void Start()
		{
			_multiSpriteRendererSortingOrderBehavior = GetComponentInChildren<MultiSpriteRendererSortingOrderBehavior>();
			_pushableBoardObjectBehavior = GetComponentInChildren<PushableBoardObjectBehavior>();
		}

		private void Update()
		{
			if(!_dropHandled && _pushableBoardObjectBehavior.IsDroppedIntoHole)
			{
				// The flag stops this from repeating every frame, since IsDroppedIntoHole stays
				// true.
				_dropHandled = true;
				_multiSpriteRendererSortingOrderBehavior.OuterOffset = -1;
				_multiSpriteRendererSortingOrderBehavior.RefreshSortingOrderRequested = true;
			}
		}
	}
}
