/*
 * Per-tile holder for a board position, a position and four MeshData slots named Top, Edges, Sides
 * and Shadow. The positions are fixed when the object is constructed. The slots can be assigned
 * one by one or all at once through InitWithEmptyData.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.Wall.TileModel.MeshData
{
	public class WallMeshInfo
	{
		public WallMeshInfo(Int32Vector2 boardPosition, Vector2 position)
		{
			BoardPosition = boardPosition;
			Position = position;
		}

		public Int32Vector2 BoardPosition
		{
			get;
			private set;
		}

		public Vector2 Position
		{
			get;
			private set;
		}

		public Passage.Assets.Scripts.PassageBoard.MeshData Top
		{
			get;
			set;
		}

		public Passage.Assets.Scripts.PassageBoard.MeshData Edges
		{
			get;
			set;
		}

		public Passage.Assets.Scripts.PassageBoard.MeshData Sides
		{
			get;
			set;
		}

		public Passage.Assets.Scripts.PassageBoard.MeshData Shadow
		{
			get;
			set;
		}

		/// <summary>
		/// Replaces all four slots with new, separate MeshData instances, discarding any earlier
		/// ones.
		/// </summary>
		public void InitWithEmptyData()
		{
			Top = new Passage.Assets.Scripts.PassageBoard.MeshData();
			Edges = new Passage.Assets.Scripts.PassageBoard.MeshData();
			Sides = new Passage.Assets.Scripts.PassageBoard.MeshData();
			Shadow = new Passage.Assets.Scripts.PassageBoard.MeshData();
		}
	}
}
