/*
 * Gives the children of a horizontal layout group equal widths. Each width is the row's width
 * shared evenly, capped at the row's height times DoorSizeRatio. The children are then centred
 * with equal left and right padding. Layout is recomputed only when the child count or row height
 * changes, in edit mode too.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI.LevelCompleted
{
	[RequireComponent(typeof(RectTransform), typeof(HorizontalLayoutGroup))]
	[ExecuteInEditMode]
	public class DoorsLineLayoutBehavior : MonoBehaviour
	{
		private RectTransform _rtr;
		private HorizontalLayoutGroup _hlg;
		private float _height = -1f;
		private int _childCount = -1;

		public float DoorSizeRatio = 1f;

		private void Start()
		{
			_rtr = GetComponent<RectTransform>();
			_hlg = GetComponent<HorizontalLayoutGroup>();
		}

		private void Update()
		{
			var rect = _rtr.sizeDelta;
			// The cached values start at -1, so the first frame always recomputes. A change in
			// width alone does not trigger a recompute.
			if (_childCount != _rtr.childCount || _height != rect.y)
			{
				if (_rtr.childCount > 0)
				{
					_childCount = _rtr.childCount;
					_height = rect.y;
					float totalWidth = 0;

					// Example: a width of 500, spacing of 10 and 3 children leave 480, or 160
					// each. A height of 100 with ratio 1 caps each child at 100, leaving 180
					// spare, so the padding is 90 per side.
					var maxTotalWidth = rect.x - _hlg.spacing * (_childCount - 1);
					var width = maxTotalWidth / _childCount;
					var height = _height * DoorSizeRatio;
					var newWidth = Mathf.Min(height, width);

					for (int i = 0; i < _childCount; i++)
					{
						var child = _rtr.GetChild(i);
						RectTransform childRect = child.GetComponent<RectTransform>();
						var size = childRect.sizeDelta;
						size.x = newWidth;
						childRect.sizeDelta = size;

						totalWidth += size.x;
					}
					var extraWidth = maxTotalWidth - totalWidth;
					var padding = Mathf.FloorToInt(extraWidth / 2);
					_hlg.padding = new RectOffset(padding, padding, 0, 0);
				}
			}
		}
	}
}
