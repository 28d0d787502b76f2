/*
 * Carries the two inputs of a partial rebuild: the area whose tiles are regenerated, and the
 * earlier geometry map that neighbour lookups fall back to.
 */
using System.Collections.Generic;

namespace Passage.Assets.Scripts.PassageBoard.Wall.TileModel.GeometryData
{
	public class WallGeometryRegenerationData
	{
		public WallGeometryRegenerationData(Int32RectArea regenerationLimitArea, IDictionary<Int32Vector2, WallGeometryInfo> previousWallGeometryInfos)
		{
			RegenerationLimitArea = regenerationLimitArea;
			PreviousWallGeometryInfos = previousWallGeometryInfos;
		}

		public Int32RectArea RegenerationLimitArea
		{
			get;
			set;
		}

		public IDictionary<Int32Vector2, WallGeometryInfo> PreviousWallGeometryInfos
		{
			get;
			set;
		}
	}
}
