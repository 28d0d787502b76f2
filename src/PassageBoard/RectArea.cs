/*
 * Immutable axis-aligned rectangle held as its bottom-left and top-right corners, with edges and
 * size read from those corners and translation by a Vector2.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
	public struct RectArea
	{
		public static readonly RectArea Zero = new RectArea(0, 0, 0, 0);
		
		public readonly Vector2 TopRight;
		public readonly Vector2 BottomLeft;
		
		/// <summary>
		/// Arguments go in xMin, xMax, yMin, yMax order, not as x/y pairs. Nothing orders them, so
		/// Width or Height comes out negative when a min exceeds its max.
		/// </summary>
		public RectArea(float xMin, float xMax, float yMin, float yMax) {
			this.TopRight = new Vector2(xMax, yMax);
			this.BottomLeft = new Vector2(xMin, yMin);
		}
		
		
		public float XMin { get { return this.BottomLeft.x; } }
		public float XMax { get { return this.TopRight.x; } }
		public float YMin { get { return this.BottomLeft.y; } }
		public float YMax { get { return this.TopRight.y; } }
		public float Width { get { return this.XMax - this.XMin; } }
		public float Height { get { return this.YMax - this.YMin; } }
		
		
		/// <summary>
		/// Subtraction is translation by the negated vector. For example, (0,2,0,1) minus (1,1)
		/// gives (-1,1,-1,0).
		/// </summary>
		public static RectArea operator - (RectArea lhs, Vector2 rhs) {
			return lhs + (-rhs);
		}

		public static RectArea operator + (RectArea lhs, Vector2 rhs) {
			return new RectArea(lhs.XMin + rhs.x, lhs.XMax + rhs.x, lhs.YMin + rhs.y, lhs.YMax + rhs.y);
		}
	}
}
