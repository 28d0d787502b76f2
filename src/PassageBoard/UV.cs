/*
 * Maps normalised coordinates into a texture slice and clamps coordinates to stay at least one
 * texel inside the slice's edges.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
	public static class UV
	{
		/// <summary>
		/// With slice x from 0.5 to 0.75, x = 0.5 becomes 0.5 + 0.5 * 0.25 = 0.625.
		/// </summary>
		public static void Remap(ref float x, ref float y, RectArea textureSlice) {
			x = textureSlice.XMin + x * textureSlice.Width;
			y = textureSlice.YMin + y * textureSlice.Height;
		}
		
		/// <summary>
		/// If the slice is narrower than two texels, both x clamps apply and the second wins,
		/// leaving x at XMax minus one texel; y behaves the same way.
		/// </summary>
		public static void ApplyTexelBorder(ref float x, ref float y, RectArea textureSlice, Vector2 texelSize) {
			if (x < textureSlice.XMin + texelSize.x) {
				x = textureSlice.XMin + texelSize.x;
			}
			
			if (x > textureSlice.XMax - texelSize.x) {
				x = textureSlice.XMax - texelSize.x;
			}
			
			if (y < textureSlice.YMin + texelSize.y) {
				y = textureSlice.YMin + texelSize.y;
			}
			
			if (y > textureSlice.YMax - texelSize.y) {
				y = textureSlice.YMax - texelSize.y;
			}
		}
	}
}
